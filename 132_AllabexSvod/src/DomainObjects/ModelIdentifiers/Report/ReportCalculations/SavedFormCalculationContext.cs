using System.Collections.Generic;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations
{
    /// <summary>
    /// What a calculation of the totals of saved forms runs on: the saved forms (limited to their
    /// tables when given) and whether the control sums are checked after it.
    /// </summary>
    public class SavedFormCalculationContext
    {
        /// <summary>Saved forms to calculate.</summary>
        public List<SavedFormCheckKSInfo> SavedForms { get; set; }

        /// <summary>Check the control sums of the saved forms after the calculation.</summary>
        public bool CheckKS { get; set; }
    }
}
