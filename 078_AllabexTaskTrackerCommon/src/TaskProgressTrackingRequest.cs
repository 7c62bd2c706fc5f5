/*
 * Request reporting a task's progress as text and a percent, with an optional executor id. The
 * constructor requires both the text and the percent.
 */
using Allabex.TaskTracker.Common.Dto;

namespace Allabex.TaskTracker.Common;

public sealed class TaskProgressTrackingRequest : TaskTrackingBaseRequest
{
    public TaskProgressTrackingRequest(string text, int percent)
    {
        Text = text;
        Percent = percent;
    }

    public string Text { get; set; }
    public int Percent { get; set; }
    public string? ExecutorId { get; set; } = null;
}
