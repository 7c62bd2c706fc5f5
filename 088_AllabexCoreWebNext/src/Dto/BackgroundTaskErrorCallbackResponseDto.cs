using Allabex.Core.WebNext.Models.Error;

namespace Allabex.Core.WebNext.Dto;

/// <summary>
/// Error of a background task sent to the user's pages.
/// </summary>
public class BackgroundTaskErrorCallbackResponseDto
{
    public string sessionId { get; set; }

    public ErrorInformation error { get; set; }
}
