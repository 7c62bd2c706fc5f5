/*
 * A background task's progress as sent to pages: percentage and message.
 */
namespace Allabex.Core.WebNext.Dto;

public class BackgroundTaskProgressDto
{
    public int progressPercentage { get; set; }

    public string message { get; set; }
}
