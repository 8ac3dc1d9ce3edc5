/*
 * Defines the token kinds a JSON reader reports, the value types a JSON node can hold, and
 * internal grammar symbols used while parsing.
 */
using System;


namespace LitJson
{
    public enum JsonToken {
        None,

        ObjectStart,
        PropertyName,
        ObjectEnd,

        ArrayStart,
        ArrayEnd,

        Int,
        Long,
        Double,

        String,

        Boolean,
        Null
    }


    public enum JsonType {
        None,

        Object,
        Array,
        String,
        Int,
        Long,
        Double,
        Boolean
    }


    internal enum ParserToken {
        /// <summary>
        /// Starting at 65536, one past the largest char value, keeps every ParserToken distinct
        /// from any character code.
        /// </summary>
        None = 65536,
        Number,
        True,
        False,
        Null,
        CharSeq,
        Char,
        Text,
        Object,
        ObjectPrime,
        Pair,
        PairRest,
        Array,
        ArrayPrime,
        Value,
        ValueRest,
        String,

        End,

        Epsilon
    }
}
