using System;

namespace Allabex.Reports.DomainObjects
{
    /// <summary>
    /// A report opened for the user: its settings, handed on with a print.
    /// </summary>
    [Serializable]
    public class ReportOutcome
    {
        public Report.ReportControls ReportControls { get; set; } = new Report.ReportControls();

        /// <summary>
        /// Error the loading of the report gave; empty when it loaded.
        /// </summary>
        public string Error { get; set; }

        /// <summary>
        /// Viewer the user chose for the report; FromXml leaves the template's own.
        /// </summary>
        public Allabex.Reports.Core.Enums.Viewer Viewer { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Name of the active variant of the report.
        /// </summary>
        public string VariantName { get; set; }
    }
}
