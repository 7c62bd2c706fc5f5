/*
 * Reply listing a task's written results as an optional array.
 */
using Allabex.TaskTracker.Common.Dto;

namespace Allabex.TaskTracker.Common;

public sealed class TaskResultsResponse
{
    public TaskResultDto[]? Results { get; set; }
}
