using Allabex.NewsService.Common.Models;

namespace Allabex.NewsService.Client;

/// <summary>
/// Reads the news events of the news service.
/// </summary>
public interface INewsServiceClient
{
    /// <summary>
    /// The events shown to everyone, before sign-in.
    /// </summary>
    Task<List<EventsModel>> GetNonAuthNewsAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// The events of the user (profile), with what the user has read.
    /// </summary>
    Task<List<UserEventsModel>> GetNewsAsync(string profile, CancellationToken cancellationToken = default);
}
