using System.Collections.Generic;
using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report
{
    /// <summary>
    /// The identifier of the consolidation settings of report forms: the forms whose settings are edited.
    /// </summary>
    public class ReportSvodSettingsIdentifier : IOutcomeIdentifier
    {
        public List<int> FormLinks { get; set; }
    }
}
