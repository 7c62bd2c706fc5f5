namespace Allabex.Svod.Views.UI.Report.ReportCalculations
{
    /// <summary>
    /// Data of the view's report creation load data request.
    /// </summary>
    public class ReportCreationLoadDataEventArgs : EventArgs
    {
        public int FormLink { get; set; }
    }
}
