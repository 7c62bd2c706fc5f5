using System;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Identifier of a load that takes no parameters of its own.
    /// </summary>
    [Serializable]
    public class EmptyIdentifier : IOutcomeIdentifier
    {
        /// <summary>
        /// The one instance callers can share.
        /// </summary>
        public static readonly EmptyIdentifier Instance = new EmptyIdentifier();

        public override bool Equals(object obj)
        {
            return obj is EmptyIdentifier;
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }
}
