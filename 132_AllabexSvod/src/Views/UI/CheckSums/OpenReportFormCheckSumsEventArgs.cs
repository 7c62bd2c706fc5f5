namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// Data of the view's open report form check sums request.
    /// </summary>
    public class OpenReportFormCheckSumsEventArgs : EventArgs
    {
        public int FormLink { get; set; }

        public string FormCode { get; set; }
    }
}
