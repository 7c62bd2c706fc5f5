namespace Allabex.Svod.Views.UI.EOD.SavedForm
{
    /// <summary>
    /// Data of the view's open report request.
    /// </summary>
    public class OpenReportEventArgs : EventArgs
    {
        public int SavedFormLink { get; set; }

        public int DataSourceID { get; set; }

        public int TaskLink { get; set; }

        public int FormLink { get; set; }
    }
}
