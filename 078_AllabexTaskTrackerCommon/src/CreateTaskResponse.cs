/*
 * Reply to a task creation, carrying the new task's id and creation time, both optional.
 */
using Allabex.TaskTracker.Common.Dto;
using System;

namespace Allabex.TaskTracker.Common;

public sealed class CreateTaskResponse
{
    public string? TaskId { get; set; }

    public DateTime? CreatedAt { get; set; }
}
