namespace Allabex.Core.WebNext.Dto;

/// <summary>
/// Result of a background task sent to the user's pages.
/// </summary>
public class BackgroundTaskResultCallbackResponseDto<T>
{
    public string sessionId { get; set; }

    public T result { get; set; }
}
