using System;
using Allabex.Core.Identifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// A scan of the exchange source; its title, when given, is the caption of the scan view.
    /// </summary>
    [Serializable]
    public class ApsScanIdentifier : IOutcomeIdentifier
    {
        public string Title { get; set; }
    }
}
