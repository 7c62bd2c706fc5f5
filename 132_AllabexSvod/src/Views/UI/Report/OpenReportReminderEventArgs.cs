namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// Data of the view's open report reminder request.
    /// </summary>
    public class OpenReportReminderEventArgs : EventArgs
    {
    }
}
