/*
 * Why a task changed status: an optional error id and a text. The parameterless constructor leaves
 * both null.
 */
namespace Allabex.TaskTracker.Common;

public sealed class TaskStatusChangeReason
{
    public TaskStatusChangeReason(string? errorId, string reason)
    {
        ErrorId = errorId;
        Text = reason;
    }

    public TaskStatusChangeReason() { }

    public string? ErrorId { get; set; }
    public string? Text { get; set; }
}
