using System.Net;

namespace Allabex.Services.Common.Proxy
{
    /// <summary>
    /// Gives the proxy that the services' outgoing requests use, from the current proxy settings.
    /// </summary>
    public class ProxyProvider
    {
        private readonly Func<ProxySettings> m_getProxySettings;

        public ProxyProvider(Func<ProxySettings> getProxySettings)
        {
            m_getProxySettings = getProxySettings;
        }

        /// <summary>
        /// Null means no proxy. Settings are read on each call, so changes apply to the next
        /// request.
        /// </summary>
        public IWebProxy DefineProxy()
        {
            var settings = m_getProxySettings?.Invoke();
            if (settings == null || !settings.UseProxy)
            {
                return null;
            }

            if (settings.UseDefaultProxy)
            {
                return HttpClient.DefaultProxy;
            }

            if (string.IsNullOrEmpty(settings.Server))
            {
                return null;
            }

            var proxy = new WebProxy(settings.Server);
            if (!string.IsNullOrEmpty(settings.Login))
            {
                proxy.Credentials = new NetworkCredential(settings.Login, settings.Password);
            }
            return proxy;
        }
    }
}
