using System;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Identifier of a sub-automat the caller opens; its callers read no members of it.
    /// </summary>
    [Serializable]
    public class SubAutomatIdentifier : IOutcomeIdentifier
    {
    }
}
