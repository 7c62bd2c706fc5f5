namespace Allabex.Svod.Utils.Settings.Report.SavedForm
{
    /// <summary>
    /// Settings of the scheduled saved-form sync; the job needs none of its own.
    /// </summary>
    [Serializable]
    public class SavedFormSyncSettings : Allabex.TaskSchedulerService.Common.Tasks.DataSourceTaskSettings, Allabex.Core.Tasks.ICustomTaskSettings
    {
    }
}
