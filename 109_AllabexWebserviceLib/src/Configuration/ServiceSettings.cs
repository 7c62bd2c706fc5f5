namespace Allabex.Webservice.Lib.Configuration;

/// <summary>
/// Settings of the web service behind its proxies (section "ServiceSettings").
/// </summary>
public class ServiceSettings
{
    /// <summary>
    /// Base path the application is served under ("budget" for https://host/budget); empty for
    /// the root.
    /// </summary>
    public string PathBase { get; set; }

    /// <summary>
    /// The proxies whose X-Forwarded-For and X-Forwarded-Proto are believed: networks
    /// ("10.0.0.0/8") or host names and addresses.
    /// </summary>
    public List<string> ForwardedHeadersKnownProxies { get; set; }
}
