/*
 * Declares the Condition states used for writer context and IJsonWrapper, a JSON node contract
 * with type checks, typed getters and setters, a settable JsonType, and serialization to a string
 * or into a JsonWriter.
 */
namespace LitJson {
    internal enum Condition {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }

    /// <summary>
    /// Implementers must support both IList and IOrderedDictionary access, so one node type can
    /// stand for either a JSON array or a JSON object.
    /// </summary>
    public interface IJsonWrapper : System.Collections.IList, System.Collections.Specialized.IOrderedDictionary,
        System.Collections.IEnumerable, System.Collections.ICollection, System.Collections.IDictionary {
        bool IsArray { get; }
        bool IsBoolean { get; }
        bool IsDouble { get; }
        bool IsInt { get; }
        bool IsLong { get; }
        bool IsObject { get; }
        bool IsString { get; }

        bool GetBoolean ();
        double GetDouble ();
        int GetInt ();
        JsonType GetJsonType ();
        long GetLong ();
        string GetString ();

        void SetBoolean (bool val);
        void SetDouble (double val);
        void SetInt (int val);
        void SetJsonType (JsonType type);
        void SetLong (long val);
        void SetString (string val);

        string ToJson ();
        void ToJson (JsonWriter writer);
    }
}
