namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// Data of the view's new report form request.
    /// </summary>
    public class NewReportFormEventArgs : EventArgs
    {
        public object OutcomeInfo { get; set; }
    }
}
