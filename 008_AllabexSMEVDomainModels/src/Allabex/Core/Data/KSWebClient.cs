using System.Net;
using System.Net.Http;
using System.Text;
using Allabex.SMEV.Utils.Web;

namespace Allabex.Core.Data;

/// <summary>
/// Web client of a data source that goes through the proxy of <see cref="ProxySettings"/>; after a
/// download <see cref="Encoding"/> is the charset the server named (null when it named none).
/// </summary>
public class KSWebClient : IDisposable
{
    private HttpClient? m_httpClient;

    public KSWebClient(DataSource dataSource)
    {
        DataSource = dataSource;
    }

    public DataSource DataSource { get; }

    public SmevClientProxySettings? ProxySettings { get; set; }

    public Encoding? Encoding { get; private set; }

    public async Task<byte[]> DownloadDataAsync(string uri)
    {
        using var response = await GetHttpClient().GetAsync(uri).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
        var charset = response.Content.Headers.ContentType?.CharSet;
        Encoding = string.IsNullOrEmpty(charset) ? null : Encoding.GetEncoding(charset.Trim('"'));
        return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
    }

    private HttpClient GetHttpClient()
    {
        if (m_httpClient == null)
        {
            var proxy = ProxySettings?.GetWebProxy();
            m_httpClient = new HttpClient(new HttpClientHandler { Proxy = proxy, UseProxy = proxy != null });
        }

        return m_httpClient;
    }

    public void Dispose()
    {
        m_httpClient?.Dispose();
    }
}
