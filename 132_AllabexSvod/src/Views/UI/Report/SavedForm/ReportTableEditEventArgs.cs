namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's report table edit request.
    /// </summary>
    public class ReportTableEditEventArgs : EventArgs
    {
        public bool? Edit { get; set; }
    }
}
