namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's report read only state request.
    /// </summary>
    public class ReportReadOnlyStateEventArgs : EventArgs
    {
        public bool ReadOnly { get; set; }
    }
}
