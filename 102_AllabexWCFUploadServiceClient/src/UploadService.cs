using System.Net;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using Allabex.WCF.Common;
using Allabex.Webservice.Client;

namespace Allabex.WCF.UploadService.Client;

/// <summary>
/// Client of the upload service (and of services that answer as it does, such as the signature
/// check service) over its HTTP interface (api/...): JSON in, JSON out, with the login and
/// password of the address as basic authentication.
/// </summary>
public class UploadService : IDisposable
{
    private readonly HttpClient m_httpClient;
    private readonly int m_bufferSize;
    private readonly bool m_keepAlive;

    /// <param name="connectionParams">Address (with login and password), timeout (seconds) and proxy of the service.</param>
    /// <param name="bufferSize">Size of the buffer answers are read with.</param>
    /// <param name="keepAlive">Keep the connection open between calls.</param>
    public UploadService(ConnectionParams connectionParams, int bufferSize, bool keepAlive = true)
    {
        ConnectionParams = connectionParams;
        m_bufferSize = bufferSize;
        m_keepAlive = keepAlive;
        var handler = new HttpClientHandler { UseProxy = connectionParams.UseProxy };
        if (connectionParams is ServiceConnectionParams { CertificateValidator: { } validator })
            handler.ServerCertificateCustomValidationCallback = validator.ServerCertificateValidationCallback;
        m_httpClient = new HttpClient(handler)
        {
            Timeout = TimeSpan.FromSeconds(connectionParams.Timeout > 0 ? connectionParams.Timeout : ConnectionParamsDefaultTimeout)
        };
    }

    /// <param name="connectionParams">Address (with login and password), timeout (seconds) and proxy of the service.</param>
    /// <param name="bufferSize">Size of the buffer answers are read with.</param>
    /// <param name="userAgent">The User-Agent the calls send (null or empty: none).</param>
    /// <param name="keepAlive">Keep the connection open between calls.</param>
    public UploadService(ConnectionParams connectionParams, int bufferSize, string userAgent, bool keepAlive)
        : this(connectionParams, bufferSize, keepAlive)
    {
        if (!string.IsNullOrEmpty(userAgent))
            m_httpClient.DefaultRequestHeaders.UserAgent.ParseAdd(userAgent);
    }

    private const int ConnectionParamsDefaultTimeout = 60;

    /// <summary>The user the files are kept for on the service (its name is the folder of his files).</summary>
    public CredentialInfo Credentials { get; set; }

    /// <summary>
    /// Whether the service keeps the file <paramref name="fileLink"/> (api/FileExist: the link as the fileLink
    /// parameter, the answer true or false).
    /// </summary>
    public bool FileExist(string fileLink)
    {
        return GetAsync<bool>("api/FileExist?fileLink=" + Uri.EscapeDataString(fileLink ?? string.Empty)).GetAwaiter().GetResult();
    }

    private async Task<T> GetAsync<T>(string pathAndQuery)
    {
        var address = ConnectionParams.Address;
        var baseUri = new UriBuilder(address.Uri) { UserName = "", Password = "" }.Uri.ToString().TrimEnd('/');
        using var request = new HttpRequestMessage(HttpMethod.Get, baseUri + "/" + pathAndQuery);
        request.Headers.ConnectionClose = !m_keepAlive;
        if (!string.IsNullOrEmpty(address.UserName))
        {
            var credentials = Uri.UnescapeDataString(address.UserName) + ":" + Uri.UnescapeDataString(address.Password ?? "");
            request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials)));
        }

        using var response = await m_httpClient.SendAsync(request).ConfigureAwait(false);
        var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
        if (!response.IsSuccessStatusCode)
            throw new HttpRequestException($"{ConnectionParams}: {(int)response.StatusCode} {text}", null, response.StatusCode);
        return JsonSerializer.Deserialize<T>(text);
    }

    public ConnectionParams ConnectionParams { get; }

    /// <summary>
    /// Checks a signature of a string (parameters: data, signature in Base64, codePage of the data,
    /// CheckRevocation); the service's result fields (IsValid, Subject, Message...).
    /// </summary>
    public async Task<IDictionary<string, string>> CheckDataSignAsync(IDictionary<string, string> checkParams)
    {
        return await PostAsync<Dictionary<string, string>>("api/CheckDataSign", checkParams).ConfigureAwait(false);
    }

    private async Task<T> PostAsync<T>(string path, object body)
    {
        var address = ConnectionParams.Address;
        var baseUri = new UriBuilder(address.Uri) { UserName = "", Password = "" }.Uri.ToString().TrimEnd('/');
        using var request = new HttpRequestMessage(HttpMethod.Post, baseUri + "/" + path)
        {
            Content = new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json")
        };
        request.Headers.ConnectionClose = !m_keepAlive;
        if (!string.IsNullOrEmpty(address.UserName))
        {
            var credentials = Uri.UnescapeDataString(address.UserName) + ":" + Uri.UnescapeDataString(address.Password ?? "");
            request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials)));
        }

        using var response = await m_httpClient.SendAsync(request).ConfigureAwait(false);
        await using var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
        using var reader = new StreamReader(stream, Encoding.UTF8, true, m_bufferSize > 0 ? m_bufferSize : 4096);
        var text = await reader.ReadToEndAsync().ConfigureAwait(false);
        if (!response.IsSuccessStatusCode)
            throw new HttpRequestException($"{ConnectionParams}: {(int)response.StatusCode} {text}", null, response.StatusCode);
        return JsonSerializer.Deserialize<T>(text);
    }

    public void Dispose()
    {
        m_httpClient.Dispose();
    }
}
