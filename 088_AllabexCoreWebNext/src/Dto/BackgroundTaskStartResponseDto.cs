namespace Allabex.Core.WebNext.Dto;

/// <summary>
/// Answer to starting a background task: its session id.
/// </summary>
public class BackgroundTaskStartResponseDto
{
    public string sessionId { get; set; }
}
