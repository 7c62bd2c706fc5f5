using Allabex.Core.Views.Abstract.HostContainer;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's open report table request.
    /// </summary>
    public class OpenReportTableEventArgs : EventArgs
    {
        public IHostContainer HostContainer { get; set; }

        public int TableLink { get; set; }
    }
}
