using System.Net;

namespace Allabex.SMEV.Utils.Web;

/// <summary>
/// Makes the client proxy settings from the configured ones.
/// </summary>
public static class SmevProxySettingsProvider
{
    /// <summary>
    /// A direct connection.
    /// </summary>
    public static SmevClientProxySettings GetNoProxy()
    {
        return new SmevClientProxySettings { UseProxy = false };
    }

    /// <summary>
    /// The system proxy.
    /// </summary>
    public static SmevClientProxySettings GetDefaultProxy()
    {
        return new SmevClientProxySettings { UseProxy = true, UseDefaultProxy = true };
    }

    /// <summary>
    /// The proxy of the settings: none when it is off, the system one when asked, otherwise
    /// server:port with the default or the given credentials.
    /// </summary>
    public static SmevClientProxySettings GetProxy(SmevProxySettings settings)
    {
        if (settings == null || !settings.UseProxy)
            return GetNoProxy();

        if (settings.UseDefaultProxy)
            return GetDefaultProxy();

        var proxy = new WebProxy(settings.Server, settings.Port);
        if (settings.UseDefaultCredentials)
            proxy.UseDefaultCredentials = true;
        else
            proxy.Credentials = new NetworkCredential(settings.Login, settings.Password);

        return new SmevClientProxySettings { UseProxy = true, UseDefaultProxy = false, Proxy = proxy };
    }
}
