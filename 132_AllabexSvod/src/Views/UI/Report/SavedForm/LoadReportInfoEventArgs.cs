namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's load report info request.
    /// </summary>
    public class LoadReportInfoEventArgs : EventArgs
    {
        public object Category { get; set; }

        public int TableLink { get; set; }
    }
}
