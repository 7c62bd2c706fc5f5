/*
 * Message announcing that a task is being canceled, naming the task and the optional executor. The
 * caller supplies the event time, unlike TaskEventBase, which reads the clock itself.
 */
using System;

namespace Allabex.TaskTracker.Common.Events;

public sealed class TaskCancelingEvent
{
    public TaskCancelingEvent(string taskId, string? executorId, DateTime eventDateTime)
    {
        TaskId = taskId;
        ExecutorId = executorId;
        EventDateTime = eventDateTime;
    }

    public string TaskId { get; set; }
    public string? ExecutorId { get; set; }
    public DateTime EventDateTime { get; set; }
}
