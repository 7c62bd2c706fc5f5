namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Data of the view's open report protocol request.
    /// </summary>
    public class OpenReportProtocolEventArgs : EventArgs
    {
        public int DataSourceID { get; set; }

        public int LinkImportSavedForm { get; set; }
    }
}
