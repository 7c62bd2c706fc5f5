using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using Allabex.Poib.Connector.Configuration;
using Allabex.Poib.Connector.Dto;
using Microsoft.Extensions.Options;

namespace Allabex.Poib.Connector;

/// <summary>
/// Client of the POIB profile service (<see cref="PoibOptions.BaseAddress"/>): the profile of a user
/// and the roles granted to it, by the profile's uuid. The system signs in with
/// <see cref="PoibOptions.AuthId"/> and <see cref="PoibOptions.SecurityKey"/> (HTTP Basic).
/// </summary>
public class PoibClient
{
    private static readonly JsonSerializerOptions s_jsonOptions = new(JsonSerializerDefaults.Web);
    private readonly HttpClient m_httpClient;

    public PoibClient(HttpClient httpClient, IOptions<PoibOptions> options)
    {
        m_httpClient = httpClient;
        var poibOptions = options.Value;
        if (!string.IsNullOrEmpty(poibOptions.BaseAddress))
            m_httpClient.BaseAddress = new Uri(poibOptions.BaseAddress.TrimEnd('/') + "/");
        // Timeout is given in seconds; 0 keeps the client's default.
        if (poibOptions.Timeout > 0)
            m_httpClient.Timeout = TimeSpan.FromSeconds(poibOptions.Timeout);
        if (!string.IsNullOrEmpty(poibOptions.AuthId))
            m_httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
                Convert.ToBase64String(Encoding.UTF8.GetBytes($"{poibOptions.AuthId}:{poibOptions.SecurityKey}")));
    }

    /// <summary>
    /// Profile of the user; null when the service knows no such profile.
    /// </summary>
    public Task<ProfileDto?> GetProfileAsync(string uuid, CancellationToken cancellationToken)
    {
        return GetAsync<ProfileDto>($"profiles/{Uri.EscapeDataString(uuid)}", cancellationToken);
    }

    /// <summary>
    /// Roles granted to the user; null when the service knows no such profile.
    /// </summary>
    public Task<RoleDto[]?> GetRolesAsync(string uuid, CancellationToken cancellationToken)
    {
        return GetAsync<RoleDto[]>($"profiles/{Uri.EscapeDataString(uuid)}/roles", cancellationToken);
    }

    private async Task<T?> GetAsync<T>(string path, CancellationToken cancellationToken) where T : class
    {
        using var response = await m_httpClient.GetAsync(path, cancellationToken);
        if (response.StatusCode == HttpStatusCode.NotFound)
            return null;
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<T>(s_jsonOptions, cancellationToken);
    }
}
