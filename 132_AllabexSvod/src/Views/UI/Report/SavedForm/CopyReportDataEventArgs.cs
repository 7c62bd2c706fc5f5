namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's copy report data request.
    /// </summary>
    public class CopyReportDataEventArgs : EventArgs
    {
        public CopyReportDataEventArgs()
        {
        }

        public CopyReportDataEventArgs(object model)
        {
            Model = model;
        }

        public int SourceReportLink { get; set; }

        public int DestinationReportLink { get; set; }

        public object Model { get; set; }
    }
}
