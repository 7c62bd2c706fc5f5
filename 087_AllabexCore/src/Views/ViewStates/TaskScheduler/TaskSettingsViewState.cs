namespace Allabex.Core.Views.ViewStates.TaskScheduler
{
    /// <summary>
    /// What a settings view of a scheduled (server) task edits: the settings object of the task's kind,
    /// and whether it may only be looked at.
    /// </summary>
    public class TaskSettingsViewState : IViewState
    {
        public object Settings { get; set; }

        public bool ReadOnlySettings { get; set; }
    }
}
