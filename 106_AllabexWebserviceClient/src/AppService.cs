using System.Net.Http.Json;
using Allabex.Services.Common.SslPolicy;

namespace Allabex.Webservice.Client;

/// <summary>
/// A connection to the application service of a data source (its ServiceUrl), with the service's
/// certificate checked by the server certificate validator.
/// </summary>
public sealed class AppService : IDisposable
{
    private readonly HttpClient m_client;

    public AppService(string serviceUrl, IServerCertificateValidator serverCertificateValidator)
    {
        var handler = new HttpClientHandler
        {
            ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) =>
                serverCertificateValidator.ServerCertificateValidationCallback(message, certificate, chain, errors)
        };
        m_client = new HttpClient(handler) { BaseAddress = new Uri(serviceUrl.EndsWith('/') ? serviceUrl : serviceUrl + "/") };
    }

    /// <summary>
    /// The service's answer to a GET of <paramref name="path"/>, read from JSON.
    /// </summary>
    public Task<T> GetAsync<T>(string path, CancellationToken cancellationToken = default)
    {
        return m_client.GetFromJsonAsync<T>(path, cancellationToken);
    }

    /// <summary>
    /// The service's answer to a POST of <paramref name="value"/> as JSON to <paramref name="path"/>.
    /// </summary>
    public async Task<T> PostAsync<T>(string path, object value, CancellationToken cancellationToken = default)
    {
        using var response = await m_client.PostAsJsonAsync(path, value, cancellationToken).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<T>(cancellationToken).ConfigureAwait(false);
    }

    public void Dispose()
    {
        m_client.Dispose();
    }
}
