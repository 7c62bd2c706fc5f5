namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's delete report rows request.
    /// </summary>
    public class DeleteReportRowsEventArgs : EventArgs
    {
        public object Rows { get; set; }
    }
}
