using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.EOD.SavedForm
{
    /// <summary>
    /// Data of the view's load batch export forms request.
    /// </summary>
    public class LoadBatchExportFormsEventArgs : EventArgs
    {
        public List<int> BudgetLinks { get; set; }
    }
}
