namespace Allabex.Svod.Utils.Settings.EOD
{
    /// <summary>
    /// Settings of the scheduled job that creates the task reports.
    /// </summary>
    [Serializable]
    public class AutoCreateTaskReportSettings : Allabex.TaskSchedulerService.Common.Tasks.DataSourceTaskSettings, Allabex.Core.Tasks.ICustomTaskSettings
    {
        /// <summary>
        /// Codes of the tasks to create reports for, separated by semicolons ("A; B").
        /// </summary>
        public string Tasks { get; set; }
    }
}
