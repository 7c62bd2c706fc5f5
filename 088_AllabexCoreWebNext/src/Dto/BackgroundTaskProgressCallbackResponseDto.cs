namespace Allabex.Core.WebNext.Dto;

/// <summary>
/// Progress of a background task sent to the user's pages.
/// </summary>
public class BackgroundTaskProgressCallbackResponseDto
{
    public string sessionId { get; set; }

    public BackgroundTaskProgressDto progress { get; set; }
}
