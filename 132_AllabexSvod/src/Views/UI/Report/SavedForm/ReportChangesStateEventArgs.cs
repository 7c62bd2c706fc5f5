namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's report changes state request.
    /// </summary>
    public class ReportChangesStateEventArgs : EventArgs
    {
        public bool HasChanges { get; set; }
    }
}
