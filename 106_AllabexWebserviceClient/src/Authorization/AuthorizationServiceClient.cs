using System.Net.Http.Json;
using Allabex.DbClient;
using Microsoft.Extensions.Configuration;

namespace Allabex.Webservice.Client.Authorization;

/// <summary>
/// Client of the authorization service over HTTP; its address is the setting "AuthorizationService:Url".
/// </summary>
public class AuthorizationServiceClient : IAuthorizationServiceClient
{
    private readonly IHttpClientFactory m_httpClientFactory;
    private readonly IConfiguration m_configuration;

    public AuthorizationServiceClient(IHttpClientFactory httpClientFactory, IConfiguration configuration)
    {
        m_httpClientFactory = httpClientFactory;
        m_configuration = configuration;
    }

    public async Task ImportUsersAsync(string userName, string password, DataSourceTypes dataSourceType, string server, string database, CancellationToken cancellationToken = default)
    {
        var url = m_configuration["AuthorizationService:Url"];
        if (string.IsNullOrWhiteSpace(url))
            throw new InvalidOperationException("The address of the authorization service (AuthorizationService:Url) is not set.");

        using var client = m_httpClientFactory.CreateClient(nameof(AuthorizationServiceClient));
        using var response = await client.PostAsJsonAsync(new Uri(new Uri(url.TrimEnd('/') + "/"), "users/import"),
            new { userName, password, dataSourceType = (int)dataSourceType, server, database }, cancellationToken).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
    }
}
