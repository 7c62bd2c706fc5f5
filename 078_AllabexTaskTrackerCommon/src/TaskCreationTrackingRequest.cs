/*
 * Request to create a tracked task. Every field starts unset, with RunImmediately false and the
 * timeout, given in minutes, null unless set.
 */
namespace Allabex.TaskTracker.Common;

public sealed class TaskCreationTrackingRequest : TaskTrackingBaseRequest
{
    public string? RunnerId { get; set; } = null;

    public int? TimeoutInMinutes { get; set; } = null;

    public string? Title { get; set; } = null;
    public string? Description { get; set; } = null;
    public string? Type { get; set; } = null;

    public string? ResultHandlerName { get; set; } = null;
    public string? Payload { get; set; } = null;

    public bool RunImmediately { get; set; } = false;
}
