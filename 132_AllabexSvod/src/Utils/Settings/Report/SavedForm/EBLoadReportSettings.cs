using System.Data;

namespace Allabex.Svod.Utils.Settings.Report.SavedForm
{
    /// <summary>
    /// Settings of the scheduled load of reports from the Electronic Budget: the periods to load.
    /// </summary>
    [Serializable]
    public class EBLoadReportSettings : Allabex.TaskSchedulerService.Common.Tasks.DataSourceTaskSettings, Allabex.Core.Tasks.ICustomTaskSettings
    {
        /// <summary>
        /// The periods: rows of CHECKED, PERIOD_TYPE, PERIOD_NUMBER and YEAR (null: none chosen).
        /// </summary>
        public DataTable Periods { get; set; }
    }
}
