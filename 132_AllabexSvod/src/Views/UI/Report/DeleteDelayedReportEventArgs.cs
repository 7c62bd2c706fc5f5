using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// Data of the view's delete delayed report request.
    /// </summary>
    public class DeleteDelayedReportEventArgs : EventArgs
    {
        public List<int> ReportIds { get; set; }
    }
}
