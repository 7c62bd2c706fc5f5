using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// Data of the view's open batch export request.
    /// </summary>
    public class OpenBatchExportEventArgs : EventArgs
    {
        public object OutcomeInfo { get; set; }

        public List<int> BudgetHierarchyLinks { get; set; }

        public List<int> FormLinks { get; set; }
    }
}
