using System.Net.Http;
using Allabex.Core;
using Allabex.Core.Security;

namespace Allabex.Licensing.Client;

/// <summary>
/// Client of the licence server over HTTP: GET {Url}?product=N&amp;version=V answers 200 when the
/// licence is granted, else the reason of the refusal. An unreachable server refuses too.
/// </summary>
public class HttpLicensingClient : ILicensingClient
{
    private readonly HttpClient m_httpClient;

    public HttpLicensingClient(HttpClient httpClient)
    {
        m_httpClient = httpClient;
    }

    public async Task<LicenceReply> CheckLicenceAsync(ProjectNumbers product, string version, CancellationToken cancellationToken = default)
    {
        var url = $"{m_httpClient.BaseAddress}?product={(int)product}&version={Uri.EscapeDataString(version ?? string.Empty)}";
        try
        {
            using var response = await m_httpClient.GetAsync(url, cancellationToken);
            var text = await response.Content.ReadAsStringAsync(cancellationToken);
            return new LicenceReply(response.IsSuccessStatusCode, text);
        }
        catch (HttpRequestException ex)
        {
            return new LicenceReply(false, $"Сервер лицензий {m_httpClient.BaseAddress} недоступен: {ex.Message}");
        }
    }
}
