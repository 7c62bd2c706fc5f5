using System.Collections.Generic;

namespace Allabex.Svod.Views.Events.Report.PrintForm
{
    /// <summary>
    /// Data of the view's delete reports request.
    /// </summary>
    public class DeleteReportsEventArgs : EventArgs
    {
        public List<int> SavedFormIds { get; set; }

        public bool IsRecycle { get; set; }
    }
}
