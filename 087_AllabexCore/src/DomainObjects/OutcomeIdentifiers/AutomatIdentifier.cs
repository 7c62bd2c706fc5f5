using System;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Identifier of an automat (automatic processing) the caller opens; its callers read no members of it.
    /// </summary>
    [Serializable]
    public class AutomatIdentifier : IOutcomeIdentifier
    {
    }
}
