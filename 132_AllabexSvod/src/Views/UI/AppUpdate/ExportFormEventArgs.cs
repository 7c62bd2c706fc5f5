/*
 * Carries the options of one export form request from the view to its handler: on/off flags for
 * each exported part, an ExportUniDictMode value, a file count limit and a data source type.
 */
namespace Allabex.Svod.Views.UI.AppUpdate
{
    /// <summary>
    /// Data of the view's export form request.
    /// </summary>
    public class ExportFormEventArgs : EventArgs
    {
        public bool ExportForm { get; set; }

        public Allabex.Svod.Utils.Enums.ExportUniDictMode ExportUniDictMode { get; set; }

        public bool ExportEOD { get; set; }

        public bool ExportKS { get; set; }

        public bool CloseForm { get; set; }

        public bool ExportPeriod { get; set; }

        public bool ExportAttributeFilter { get; set; }

        public bool ExportDefaultPrintSettings { get; set; }

        /// <summary>
        /// The view sets this count as it is, so zero or negative values reach the handler
        /// unchanged.
        /// </summary>
        public int ExportMaxFileCount { get; set; }

        public Allabex.Svod.Utils.Enums.DataSourceTypeEOD SourceType { get; set; }
    }
}
