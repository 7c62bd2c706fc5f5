namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// Data of the view's delete delayed report request.
    /// </summary>
    public class DeleteDelayedReportEventArgs : EventArgs
    {
        public object ReportIds { get; set; }
    }
}
