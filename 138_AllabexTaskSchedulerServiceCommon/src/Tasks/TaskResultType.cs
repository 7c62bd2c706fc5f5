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
        Terminated,
        /// <summary>The run failed (the result text tells why).</summary>
        Error,
        /// <summary>The run did its work.</summary>
        Success,
        /// <summary>The run finished; the result text is its report.</summary>
        Complete,
        /// <summary>The run finished with a detailed report in the result text.</summary>
        Detailed,
        /// <summary>The run finished with remarks in the result text.</summary>
        Warning
    }
}
