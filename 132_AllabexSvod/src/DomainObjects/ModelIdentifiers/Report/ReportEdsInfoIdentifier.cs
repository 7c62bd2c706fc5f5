using System.Collections.Generic;
using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report
{
    /// <summary>
    /// The identifier of the signature info of reports: the saved forms whose signatures are shown.
    /// </summary>
    public class ReportEdsInfoIdentifier : IOutcomeIdentifier
    {
        public List<int> SavedFormLinks { get; set; }
    }
}
