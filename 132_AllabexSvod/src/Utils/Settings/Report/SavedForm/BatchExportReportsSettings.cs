using Allabex.TaskSchedulerService.Common.Tasks;

namespace Allabex.Svod.Utils.Settings.Report.SavedForm
{
    /// <summary>
    /// Settings of the scheduled batch export of reports: the data base the reports are exported from.
    /// </summary>
    [Serializable]
    public class BatchExportReportsSettings : DataSourceTaskSettings, Allabex.Core.Tasks.ICustomTaskSettings
    {
    }
}
