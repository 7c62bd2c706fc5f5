/*
 * Task event reporting a status change, optionally with a reason, progress and runner id. Its
 * timestamp is set by TaskEventBase at construction.
 */
using Allabex.TaskTracker.Common.Dto;

namespace Allabex.TaskTracker.Common.Events;

public sealed class TaskStatusEvent : TaskEventBase
{
    public TaskStatusEvent(TaskStatusCode status, string taskId) : base(taskId)
    {
        Status = status;
    }

    public TaskStatusCode Status { get; set; }
    public TaskStatusChangeReason? ChangeReason { get; set; }
    public TaskProgressDto? Progress { get; set; }
    public string? RunnerId { get; set; }
}
