namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// Data of the view's open delayed report request.
    /// </summary>
    public class OpenDelayedReportEventArgs : EventArgs
    {
        public object ViewState { get; set; }

        public object Identifier { get; set; }
    }
}
