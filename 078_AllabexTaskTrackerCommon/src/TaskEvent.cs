/*
 * Task status message with optional progress, plus name constants for the event and its status and
 * result routes.
 */
using Allabex.TaskTracker.Common.Dto;

namespace Allabex.TaskTracker.Common;

public sealed class TaskEvent
{
    /// <summary>
    /// nameof makes this the text "TASK_EVENT".
    /// </summary>
    public const string TASK_EVENT = nameof(TASK_EVENT);

    /// <summary>
    /// Same text as RoutingKeys.STATUS.
    /// </summary>
    public const string TASK_STATUS_ROUTE = "status";
    public const string TASK_RESULT_ROUTE = "result";

    /// <summary>
    /// runnerRespond defaults to true and taskProgress to null, so new TaskEvent(id,
    /// TaskStatusCode.Running) gives RunnerRespond true and no progress.
    /// </summary>
    public TaskEvent(
        string taskId,
        TaskStatusCode status,
        TaskProgressDto? taskProgress = null,
        bool runnerRespond = true)
    {
        TaskId = taskId;
        Status = status;
        TaskProgress = taskProgress;
        RunnerRespond = runnerRespond;
    }

    public string TaskId { get; set; }
    public TaskStatusCode Status { get; set; }
    public TaskProgressDto? TaskProgress { get; set; }
    public bool RunnerRespond { get; set; }
}
