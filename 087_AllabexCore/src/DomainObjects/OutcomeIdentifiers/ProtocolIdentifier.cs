using System;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Identifier of a protocol (the text a check gives); one protocol equals another.
    /// </summary>
    [Serializable]
    public class ProtocolIdentifier : IOutcomeIdentifier
    {
        public override bool Equals(object obj)
        {
            return obj is ProtocolIdentifier;
        }

        public override int GetHashCode()
        {
            return 1;
        }
    }
}
