namespace Allabex.Core.Identifiers
{
    /// <summary>
    /// A text compared by its value: the entity identifier of a model key as its text (<see cref="Value"/>), so that
    /// keys of the same entity compare equal and a key without an entity equals null.
    /// </summary>
    public class StringWrapper
    {
        public StringWrapper(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }

        public static implicit operator StringWrapper(EntityIdentifier entityID)
        {
            return entityID == null ? null : new StringWrapper(entityID.Value);
        }

        public static bool operator ==(StringWrapper left, StringWrapper right)
        {
            if (ReferenceEquals(left, right))
                return true;
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
                return false;
            return string.Equals(left.Value, right.Value);
        }

        public static bool operator !=(StringWrapper left, StringWrapper right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return this == obj as StringWrapper;
        }

        public override int GetHashCode()
        {
            return Value == null ? 0 : Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
