namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's report validate request.
    /// </summary>
    public class ReportValidateEventArgs : EventArgs
    {
        public Allabex.Svod.Utils.Structures.Report.SavedForm.ReportValidateSettings Settings { get; set; }
    }
}
