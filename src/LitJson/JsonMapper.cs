/*
 * Holds metadata for a mapped field or property, with IsField telling which, and declares delegate
 * types for exporting values to a JsonWriter, importing converted values and creating IJsonWrapper
 * instances.
 */
using System;
using System.Reflection;


namespace LitJson
{
    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool       IsField;
        public Type       Type;
    }


    internal delegate void ExporterFunc (object obj, JsonWriter writer);
    public delegate void ExporterFunc<T> (T obj, JsonWriter writer);

    internal delegate object ImporterFunc (object input);
    public delegate TValue ImporterFunc<TJson,TValue> (TJson input);

    public delegate IJsonWrapper WrapperFactory ();
}
