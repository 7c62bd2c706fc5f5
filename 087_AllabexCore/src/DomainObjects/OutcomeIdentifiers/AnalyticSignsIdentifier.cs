using System;
using System.Collections.Generic;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Identifies the analytic signs of documents: the object and the links of its documents (none:
    /// the object's signs alone).
    /// </summary>
    [Serializable]
    public class AnalyticSignsIdentifier : IOutcomeIdentifier
    {
        public string ObjectCode { get; set; }

        public List<string> Links { get; set; }
    }
}
