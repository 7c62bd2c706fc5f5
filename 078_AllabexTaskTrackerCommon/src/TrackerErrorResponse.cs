/*
 * Immutable error reply with an id, a message, a source and an optional task id. The source
 * defaults to "TaskTracker", a literal that matches Constants.SERVICE_NAME without referring to
 * it.
 */
namespace Allabex.TaskTracker.Common;

public sealed class TrackerErrorResponse
{
    public TrackerErrorResponse(string errorId, string error, string source = "TaskTracker", string? taskId = null)
    {
        ErrorId = errorId;
        Error = error;
        Source = source;
        TaskId = taskId;
    }

    public string ErrorId { get; }
    public string Error { get; }
    public string Source { get; }
    public string? TaskId { get; }
}
