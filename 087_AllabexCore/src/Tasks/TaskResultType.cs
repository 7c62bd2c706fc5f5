namespace Allabex.Core.Tasks
{
    /// <summary>
    /// How a scheduled task ended. The upper-case names are the ones the event log's list gives the
    /// same results.
    /// </summary>
    public enum TaskResultType
    {
        Success = 0,
        Error = 1,
        /// <summary>Done with restrictions.</summary>
        PartialySuccess = 2,
        SUCCESS = Success,
        FAILURE = Error,
        WARNING = PartialySuccess,

        /// <summary>The task put its work off to a later run.</summary>
        Postponed = 3,
        /// <summary>The task was cancelled before it finished.</summary>
        Canceled = 4
    }
}
