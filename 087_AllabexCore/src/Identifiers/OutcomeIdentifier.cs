using System;

namespace Allabex.Core.Identifiers
{
    /// <summary>
    /// Base of the identifiers of outcomes: turns its contents into the outcome's arguments; two
    /// identifiers of the same kind name the same outcome unless a derived kind compares more.
    /// </summary>
    [Serializable]
    public abstract class OutcomeIdentifier : IOutcomeIdentifier
    {
        /// <summary>
        /// The identifier names an outcome not yet stored.
        /// </summary>
        public virtual bool IsNewOutcome => false;

        /// <summary>
        /// Converts the contents of the identifier to the outcome arguments attribute-value dictionary.
        /// </summary>
        public abstract ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id);

        public virtual bool Equals(IOutcomeIdentifier other)
        {
            return other != null && other.GetType() == GetType();
        }

        public override bool Equals(object obj)
        {
            return obj is IOutcomeIdentifier identifier && Equals(identifier);
        }

        public override int GetHashCode()
        {
            return GetType().GetHashCode();
        }
    }
}
