namespace Allabex.Svod.Views.UI.Report.ReportCalculations
{
    /// <summary>
    /// Data of the view's get result request.
    /// </summary>
    public class GetResultEventArgs : EventArgs
    {
        public System.IO.Stream OutputStream { get; set; }
    }
}
