using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.Adapters.Report.ReportCalculations;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations
{
    /// <summary>
    /// What the protocol screen of a svod runs: the svod, the call it belongs to (its progress) and
    /// whether the protocol is shown as html.
    /// </summary>
    public class SavedFormSvodIdentifier : IOutcomeIdentifier
    {
        public SvodCalculationContext CalculationContext { get; set; }

        public bool ShowAsHtml { get; set; }

        public Guid Guid { get; set; }
    }
}
