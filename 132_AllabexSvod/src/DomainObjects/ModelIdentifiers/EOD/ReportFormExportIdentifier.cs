using Allabex.Svod.Utils.Enums;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.EOD
{
    /// <summary>
    /// The export of report forms: what goes out with each form (the form itself, its universal
    /// dictionaries, its exchange settings, its control sums, its periods, its attribute filter, its
    /// default print settings), whether the forms are closed, and the largest number
    /// of files one export writes.
    /// </summary>
    public class ReportFormExportIdentifier : BaseSvodExportIdentifier
    {
        public bool ExportForm { get; set; }

        public ExportUniDictMode ExportUniDictMode { get; set; }

        public bool ExportEOD { get; set; }

        public bool ExportKS { get; set; }

        public bool CloseForm { get; set; }

        public bool ExportPeriod { get; set; }

        public bool ExportAttributeFilter { get; set; }

        public bool ExportDefaultPrintSettings { get; set; }

        public int ExportMaxFileCount { get; set; }
    }
}
