namespace Allabex.Svod.Utils.Settings.Report.SavedForm
{
    /// <summary>
    /// Settings of the scheduled saved-form sync; the job needs none of its own.
    /// </summary>
    [Serializable]
    public class SavedFormSyncSettings : Allabex.Core.Tasks.ICustomTaskSettings
    {
    }
}
