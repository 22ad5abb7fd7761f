/*
 * Wraps a server document id string with equality by value: ==, Equals and GetHashCode all compare
 * or hash the wrapped string, and implicit conversions let strings and ids be used in place of
 * each other.
 */
using System;

namespace GalsaNia.Quatatia.Modules.Mongo
{
    /// <summary>
    /// The id of a server document. Two ids are equal when their strings are.
    /// </summary>
    public class MongoId : IEquatable<MongoId>
    {
        private readonly string _value;

        public MongoId(string value)
        {
            _value = value;
        }

        public static implicit operator MongoId(string value)
        {
            // A null string becomes a null id, not an id wrapping null.
            return value == null ? null : new MongoId(value);
        }

        public static implicit operator string(MongoId id)
        {
            // ReferenceEquals avoids the overloaded ==, which casts to string and would call this
            // operator again without end.
            return ReferenceEquals(id, null) ? null : id._value;
        }

        public static bool operator ==(MongoId a, MongoId b)
        {
            // Compares as strings, so two null ids, or a null id and an id wrapping null, are
            // equal.
            return (string)a == (string)b;
        }

        public static bool operator !=(MongoId a, MongoId b)
        {
            return !(a == b);
        }

        public bool Equals(MongoId other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MongoId);
        }

        public override int GetHashCode()
        {
            return _value == null ? 0 : _value.GetHashCode();
        }

        public override string ToString()
        {
            return _value;
        }
    }
}
