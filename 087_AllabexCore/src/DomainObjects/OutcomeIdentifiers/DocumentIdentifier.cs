using System;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// A document of an object.
    /// </summary>
    [Serializable]
    public class DocumentIdentifier : IOutcomeIdentifier
    {
        public string ObjectCode { get; set; }

        public string Link { get; set; }
    }
}
