namespace Allabex.TaskSchedulerService.Common.Tasks
{
    /// <summary>
    /// What an entry of the scheduler's event log records.
    /// </summary>
    public enum TaskAction
    {
        TaskStarted = 0,
        TaskCompleted,
        LogedIn,
        LogedOut
    }
}
