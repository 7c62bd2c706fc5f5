using System;
using Allabex.Core.Identifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// The relations of a document (by the document's link).
    /// </summary>
    [Serializable]
    public class DocumentRelationIdentifier : IOutcomeIdentifier
    {
        public string Link { get; set; }
    }
}
