namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// Data of the view's open report form request.
    /// </summary>
    public class OpenReportFormEventArgs : EventArgs
    {
        public OpenReportFormEventArgs(object outcomeInfo)
        {
            OutcomeInfo = outcomeInfo;
        }

        public int FormLink { get; set; }

        public string FormCode { get; set; }

        public object OutcomeInfo { get; set; }
    }
}
