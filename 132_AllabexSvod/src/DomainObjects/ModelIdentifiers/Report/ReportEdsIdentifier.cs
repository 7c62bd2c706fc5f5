using System.Collections.Generic;
using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report
{
    /// <summary>
    /// The identifier of the signing of reports: the saved forms to sign.
    /// </summary>
    public class ReportEdsIdentifier : IOutcomeIdentifier
    {
        public List<int> SavedFormLinks { get; set; }
    }
}
