/*
 * Request marking a task done, with its result held as an optional JSON string.
 */
using System.Text.Json;

namespace Allabex.TaskTracker.Common;

public sealed class TaskCompletionTrackingRequest : TaskTrackingBaseRequest
{
    public TaskCompletionTrackingRequest(string? result)
    {
        Result = result;
    }

    public string? Result { get; set; }

    public static TaskCompletionTrackingRequest FromObject(object? result)
    {
        // A null result stays null rather than becoming the JSON text "null". Any other object is
        // serialized with default options, so 42 becomes "42".
        string? serialized = result != null ? JsonSerializer.Serialize(result) : null;
        return new TaskCompletionTrackingRequest(serialized);
    }
}
