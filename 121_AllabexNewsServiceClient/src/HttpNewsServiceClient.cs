using System.Net.Http.Json;
using Allabex.NewsService.Common.Models;

namespace Allabex.NewsService.Client;

/// <summary>
/// Client of the news service over HTTP: GET api/events gives the events shown to everyone,
/// GET api/events/{profile} those of a user. A refused call throws HttpRequestException.
/// </summary>
public class HttpNewsServiceClient : INewsServiceClient
{
    private readonly HttpClient m_httpClient;

    public HttpNewsServiceClient(HttpClient httpClient)
    {
        m_httpClient = httpClient;
    }

    public async Task<List<EventsModel>> GetNonAuthNewsAsync(CancellationToken cancellationToken = default)
    {
        return await m_httpClient.GetFromJsonAsync<List<EventsModel>>("api/events", cancellationToken) ?? new List<EventsModel>();
    }

    public async Task<List<UserEventsModel>> GetNewsAsync(string profile, CancellationToken cancellationToken = default)
    {
        return await m_httpClient.GetFromJsonAsync<List<UserEventsModel>>($"api/events/{Uri.EscapeDataString(profile)}", cancellationToken) ?? new List<UserEventsModel>();
    }
}
