/*
 * Full view of a tracked task: identity, runner, texts, timestamps, status, result, handler and
 * payload, plus a check for whether the status is terminal.
 */
namespace Allabex.TaskTracker.Common.Dto;

public sealed class TaskInfoDto
{
    public string TaskId { get; set; } = null!;
    public string? RunnerId { get; set; }
    public bool RunnerNotRespond { get; set; }
    public bool RunImmediately { get; set; }
    public string? Title { get; set; }
    public string? Description { get; set; }
    public string? Type { get; set; }
    public bool? IsRead { get; set; }
    public DateTime CreatedAt { get; set; }
    public DateTime? UpdatedAt { get; set; }
    public TaskStatusCode Status { get; set; }
    public string? Result { get; set; }
    public string? ResultHandlerName { get; set; }
    public string? Payload { get; set; }

    /// <summary>
    /// Canceled, Failed, Completed and Deleted give true, and Created, Queued, Running and
    /// Canceling give false. For Deleted this returns true, while the TaskStatusCode extension of
    /// the same name returns false.
    /// </summary>
    public bool IsFinalStatus()
    {
        return Status switch
        {
            TaskStatusCode.Canceled => true,
            TaskStatusCode.Failed => true,
            TaskStatusCode.Completed => true,
            TaskStatusCode.Deleted => true,

            _ => false
        };
    }
}
