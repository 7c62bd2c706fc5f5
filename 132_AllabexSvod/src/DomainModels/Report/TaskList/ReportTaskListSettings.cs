using Allabex.Svod.Utils.Enums;

namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// The user's settings of a report list.
    /// </summary>
    public class ReportTaskListSettings
    {
        /// <summary>Whether the list reloads by itself when its navigation filter changes.</summary>
        public bool AutoUpdateReportList { get; set; }

        /// <summary>Whether statuses are changed through the business-process routes (BPMS).</summary>
        public bool UseBPMS { get; set; }

        /// <summary>Whether the files the spreadsheet client saved are opened once made.</summary>
        public bool OpenExcelClienFiles { get; set; }

        /// <summary>How the reports of the list are signed.</summary>
        public ReportEdsSchema ReportEdsSchema { get; set; }

        /// <summary>Whether the reports are signed with an electronic signature.</summary>
        public bool UseEds { get; set; }

        /// <summary>Whether new reports are created in the day period of today instead of the period of their form.</summary>
        public bool CreateSavedFormsInDayPeriod { get; set; }

        /// <summary>How two reports of the list are compared.</summary>
        public SavedFormCompareMode CompareMode { get; set; }

        /// <summary>What a change of the status of reports does when not all their attached files are signed.</summary>
        public ReportsWithNotSignedFilesStatusChangeAction ReportsWithNotSignedFilesStatusChangeAction { get; set; }
    }
}
