/*
 * One written result entry for a task: its log, result text, handler name, status code and write
 * time.
 */
using System;

namespace Allabex.TaskTracker.Common.Dto;

public sealed class TaskResultDto
{
    public string? Log { get; set; }
    public string? Result { get; set; }
    public string? ResultHandler { get; set; }
    public TaskStatusCode StatusCode { get; set; }
    public DateTime WrittenAt { get; set; }
}
