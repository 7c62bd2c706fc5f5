/*
 * Filters for listing tasks by read state, immediacy and creation time range; each filter starts
 * as null.
 */
namespace Allabex.TaskTracker.Common;

public sealed class TaskListRequest
{
    public bool? IsRead { get; set; } = null;
    public bool? RunImmediately { get; set; } = null;

    public DateTime? CreatedAfter { get; set; } = null;
    public DateTime? CreatedBefore { get; set; } = null;
}
