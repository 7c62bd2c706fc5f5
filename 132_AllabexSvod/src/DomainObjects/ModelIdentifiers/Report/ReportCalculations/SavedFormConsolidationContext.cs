using System.Collections.Generic;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations
{
    /// <summary>
    /// What a consolidation of saved forms (the data of the subordinate reports summed into them) runs
    /// on: the saved forms.
    /// </summary>
    public class SavedFormConsolidationContext
    {
        public List<SavedFormCheckKSInfo> SavedForms { get; set; }
    }
}
