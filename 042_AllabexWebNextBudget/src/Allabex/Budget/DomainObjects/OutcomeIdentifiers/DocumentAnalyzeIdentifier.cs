using System;
using Allabex.Core.Identifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Identifier of a document analysis; its callers read no members of it.
    /// </summary>
    [Serializable]
    public class DocumentAnalyzeIdentifier : IOutcomeIdentifier
    {
    }
}
