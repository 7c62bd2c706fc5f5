namespace Allabex.TaskSchedulerService.Common.Tasks
{
    /// <summary>
    /// Result of a task's last run.
    /// </summary>
    public enum TaskResultType
    {
        None = 0,
        PerformedSuccess,
        PerformedFails,
        Executing,
        PerformedWithLimitation,
        Terminated
    }
}
