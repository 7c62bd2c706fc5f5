using System.Net;
using System.Net.Http;

namespace Allabex.SMEV.Utils.Web;

/// <summary>
/// The proxy a web client of the SMEV services goes through: none, the system one, or a given one.
/// </summary>
public class SmevClientProxySettings
{
    public bool UseProxy { get; set; }

    public bool UseDefaultProxy { get; set; }

    public IWebProxy Proxy { get; set; }

    /// <summary>
    /// The proxy a client gets from these settings; null means a direct connection.
    /// </summary>
    public IWebProxy GetWebProxy()
    {
        if (!UseProxy)
            return null;
        return UseDefaultProxy ? WebRequest.GetSystemWebProxy() : Proxy;
    }

    public void ConfigureClientProxy(WebClient webClient)
    {
        webClient.Proxy = GetWebProxy();
    }

    /// <summary>
    /// A client made by IHttpClientFactory keeps its handler, so the proxy is set as the default
    /// proxy of the process, which the factory's handlers use.
    /// </summary>
    public void ConfigureClientProxy(HttpClient httpClient)
    {
        HttpClient.DefaultProxy = GetWebProxy() ?? new WebProxy();
    }
}
