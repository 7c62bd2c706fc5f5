using System.Collections.Generic;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations
{
    /// <summary>
    /// The saved forms the calculation by a mask of tables ("досчет") runs on.
    /// </summary>
    public class ReportCalculateByMaskIdentifier : IOutcomeIdentifier
    {
        public List<ISavedFormInfo> SavedForms { get; set; }
    }
}
