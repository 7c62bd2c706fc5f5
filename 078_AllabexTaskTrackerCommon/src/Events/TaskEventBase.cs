/*
 * Shared base for task events, holding the task id, an optional log and a timestamp.
 */
namespace Allabex.TaskTracker.Common.Events;

public abstract class TaskEventBase
{
    protected TaskEventBase(string taskId)
    {
        TaskId = taskId;
        // Uses local time from DateTime.Now, not UTC, taken at construction.
        EventDateTime = DateTime.Now;
    }

    public string TaskId { get; set; }
    public DateTime EventDateTime { get; set; }
    public string? Log { get; set; }
}
