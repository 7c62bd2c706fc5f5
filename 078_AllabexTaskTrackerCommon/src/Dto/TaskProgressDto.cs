/*
 * Progress snapshot declared as a record, so two instances with equal text and percent compare
 * equal.
 */
namespace Allabex.TaskTracker.Common.Dto;

public record TaskProgressDto
{
    public string? Text { get; set; } = null;
    public int? Percent { get; set; } = null;
}
