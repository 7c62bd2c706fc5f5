namespace Allabex.Core.Tasks
{
    /// <summary>
    /// What an entry of the task scheduler's event log tells of. The upper-case names are the ones
    /// the event log's list gives the same actions.
    /// </summary>
    public enum TaskAction
    {
        /// <summary>The task was started.</summary>
        TaskStart = 0,
        /// <summary>The task ended.</summary>
        TaskStop = 1,
        /// <summary>A user entered the application.</summary>
        UserStart = 2,
        /// <summary>A user left the application.</summary>
        UserStop = 3,
        TASK_START = TaskStart,
        TASK_END = TaskStop,
        LOGIN = UserStart,
        LOGOUT = UserStop
    }
}
