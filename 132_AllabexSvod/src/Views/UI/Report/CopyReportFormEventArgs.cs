namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// Data of the view's copy report form request.
    /// </summary>
    public class CopyReportFormEventArgs : EventArgs
    {
        public int FormLink { get; set; }
    }
}
