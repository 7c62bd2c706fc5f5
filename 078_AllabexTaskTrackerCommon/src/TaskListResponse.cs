/*
 * Reply to a task list request, holding the task infos as an optional array.
 */
using Allabex.TaskTracker.Common.Dto;

namespace Allabex.TaskTracker.Common;

public sealed class TaskListResponse
{
    public TaskInfoDto[]? Tasks { get; set; }
}
