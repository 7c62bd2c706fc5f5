/*
 * Request to mark a task failed, wrapping an optional error id and the reason text in a
 * TaskStatusChangeReason.
 */
namespace Allabex.TaskTracker.Common;

public sealed class TaskFailureTrackingRequest : TaskTrackingBaseRequest
{
    public TaskFailureTrackingRequest(string? errorId, string reason)
    {
        Reason = new TaskStatusChangeReason(errorId, reason);
    }

    public TaskFailureTrackingRequest() { }

    public TaskStatusChangeReason Reason { get; set; }
}
