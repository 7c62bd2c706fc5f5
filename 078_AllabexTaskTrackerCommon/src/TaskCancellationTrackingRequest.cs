/*
 * Request to cancel a task, holding a status change reason and an optional runner id.
 */
namespace Allabex.TaskTracker.Common;

public sealed class TaskCancellationTrackingRequest : TaskTrackingBaseRequest
{
    public TaskCancellationTrackingRequest(string reasonText)
    {
        // The reason built here always has a null error id; only the text is kept.
        Reason = new TaskStatusChangeReason(null, reasonText);
    }

    public TaskCancellationTrackingRequest() { }

    public TaskStatusChangeReason Reason { get; set; }
    public string? RunnerId { get; set; } = null;
}
