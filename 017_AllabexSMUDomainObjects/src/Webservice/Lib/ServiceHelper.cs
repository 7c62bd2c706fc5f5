using System.Net;
using Allabex.Core.Configuration;

namespace Allabex.Webservice.Lib
{
    /// <summary>
    /// Web access of the SMU services as the platform settings set it.
    /// </summary>
    public static class ServiceHelper
    {
        /// <summary>
        /// The proxy of the platform settings: none unless UseProxy; the system proxy with the
        /// process's credentials when UseDefaultProxy; else ProxyServer with ProxyLogin and ProxyPassword.
        /// </summary>
        public static IWebProxy WebProxy
        {
            get
            {
                var config = CustomSettings<SystemSettings, PlatformConfigSection>.Config;
                if (!config.UseProxy)
                    return null;
                if (config.UseDefaultProxy)
                {
                    var proxy = WebRequest.DefaultWebProxy;
                    if (proxy != null)
                        proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                    return proxy;
                }
                return new WebProxy(config.ProxyServer)
                {
                    Credentials = new NetworkCredential(config.ProxyLogin, config.ProxyPassword)
                };
            }
        }
    }
}
