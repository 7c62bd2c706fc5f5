using System;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Identifies the layout (maket) settings of a report: the report and, when given, one saved
    /// variant of its search settings.
    /// </summary>
    [Serializable]
    public class MaketSettingsIdentifier : IOutcomeIdentifier
    {
        public string ReportCode { get; set; }

        public string VariantName { get; set; }
    }
}
