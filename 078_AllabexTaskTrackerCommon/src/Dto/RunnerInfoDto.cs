/*
 * Carries only an optional runner identifier.
 */
namespace Allabex.TaskTracker.Common.Dto;

public sealed class RunnerInfoDto
{
    public string? RunnerId { get; set; }
}
