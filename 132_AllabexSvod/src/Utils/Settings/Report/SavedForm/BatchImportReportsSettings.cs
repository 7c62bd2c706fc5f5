using Allabex.Svod.Utils.Enums;
using Allabex.TaskSchedulerService.Common.Tasks;

namespace Allabex.Svod.Utils.Settings.Report.SavedForm
{
    /// <summary>
    /// Settings of the scheduled batch import of reports: the data base to import into, the folder the
    /// report files are taken from (with its subfolders or not), what is done with the imported saved
    /// forms (control sums check, totals, a status) and where the processed files are moved.
    /// </summary>
    [Serializable]
    public class BatchImportReportsSettings : DataSourceTaskSettings, Allabex.Core.Tasks.ICustomTaskSettings
    {
        /// <summary>Folder the report files are taken from.</summary>
        public string SelectedDir { get; set; }

        /// <summary>Take the files of the subfolders as well.</summary>
        public bool IsIncludeSubfolders { get; set; }

        /// <summary>Check the control sums of the imported saved forms.</summary>
        public bool IsCheckKS { get; set; }

        /// <summary>Calculate the totals of the imported saved forms.</summary>
        public bool IsCalculateResults { get; set; }

        /// <summary>Reports whose saved form exists are added as <see cref="OptionsAddExists"/> says.</summary>
        public bool IsAddExists { get; set; }

        /// <summary>How reports whose saved form exists are added (when <see cref="IsAddExists"/>).</summary>
        public ReportImportAddMode OptionsAddExists { get; set; }

        /// <summary>Set the status <see cref="Status"/> on the imported saved forms.</summary>
        public bool IsStatus { get; set; }

        /// <summary>Link of the status set on the imported saved forms (0: none).</summary>
        public int Status { get; set; }

        /// <summary>Move the processed files to <see cref="MoveDir"/>.</summary>
        public bool IsMoveDir { get; set; }

        /// <summary>Folder the processed files are moved to.</summary>
        public string MoveDir { get; set; }
    }
}
