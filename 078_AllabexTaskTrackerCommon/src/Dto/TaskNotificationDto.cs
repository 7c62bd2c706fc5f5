/*
 * Compact task snapshot for notifications: the task's identity, texts, timestamps and status, plus
 * optional progress and the RunnerRespond and RunImmediately flags.
 */
namespace Allabex.TaskTracker.Common.Dto;

public sealed class TaskNotificationDto
{
    public string TaskId { get; set; } = null!;

    public DateTime CreatedAt { get; set; }
    public DateTime? UpdatedAt { get; set; }
    
    public string? Type { get; set; }
    public string? Title { get; set; }
    public string? Description { get; set; }

    public TaskStatusCode Status { get; set; }
    public TaskProgressDto? TaskProgress { get; set; }

    public bool RunnerRespond { get; set; }

    public bool RunImmediately { get; set; }
}
