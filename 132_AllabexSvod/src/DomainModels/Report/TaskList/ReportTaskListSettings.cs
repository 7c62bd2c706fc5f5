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
    }
}
