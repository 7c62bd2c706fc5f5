using System.Collections.Generic;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations
{
    /// <summary>
    /// What an autofill of saved forms (from the data of other reports) runs on: the saved forms and
    /// the tables it is limited to.
    /// </summary>
    public class SavedFormAutoFillContext
    {
        public List<SavedFormCheckKSInfo> SavedForms { get; set; }

        /// <summary>Links of the tables to fill (null or empty: all).</summary>
        public List<int> TableLinks { get; set; }
    }
}
