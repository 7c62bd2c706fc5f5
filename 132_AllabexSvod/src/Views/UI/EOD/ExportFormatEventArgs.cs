namespace Allabex.Svod.Views.UI.EOD
{
    /// <summary>
    /// Data of the view's export format request.
    /// </summary>
    public class ExportFormatEventArgs : EventArgs
    {
        public object ExportFormat { get; set; }
    }
}
