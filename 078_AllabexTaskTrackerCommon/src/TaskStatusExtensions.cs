/*
 * Only Canceled, Failed and Completed count as final, so Deleted and Canceling return false.
 */
namespace Allabex.TaskTracker.Common;

public static class TaskStatusExtensions
{
    public static bool IsFinalStatus(this TaskStatusCode status)
        => status is TaskStatusCode.Canceled
            or TaskStatusCode.Failed
            or TaskStatusCode.Completed;
}
