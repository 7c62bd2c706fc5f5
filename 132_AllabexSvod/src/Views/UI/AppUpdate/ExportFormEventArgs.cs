namespace Allabex.Svod.Views.UI.AppUpdate
{
    /// <summary>
    /// Data of the view's export form request.
    /// </summary>
    public class ExportFormEventArgs : EventArgs
    {
        public object ExportForm { get; set; }

        public object ExportUniDictMode { get; set; }

        public object ExportEOD { get; set; }

        public object ExportKS { get; set; }

        public object CloseForm { get; set; }

        public object ExportPeriod { get; set; }

        public object ExportAttributeFilter { get; set; }

        public object ExportDefaultPrintSettings { get; set; }

        public int ExportMaxFileCount { get; set; }

        public object SourceType { get; set; }
    }
}
