/*
 * Task event carrying a result string, with the timestamp and log inherited from TaskEventBase.
 */
namespace Allabex.TaskTracker.Common.Events;

public sealed class TaskResultEvent : TaskEventBase
{
    public TaskResultEvent(string taskId, string result) : base(taskId)
    {
        Result = result;
    }

    public string Result { get; set; }
}
