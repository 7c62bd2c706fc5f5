/*
 * Builds an HttpClient for one base URL. Its handler applies the given server-certificate
 * validator and, when configuration enables proxies, a proxy from the given provider. The request
 * timeout comes from the platform's WebserviceTimeout setting. The provider is also kept in a
 * static field shared by all instances, which serves as a fallback when a later client is created
 * with a null provider.
 */
using Allabex.Services.Common.Proxy;
using Allabex.Services.Common.SslPolicy;

using System;
using System.Net.Http;

using Allabex.Core.Configuration;

namespace Allabex.WebNext.Core.Core
{
    public class WebHttpClient : HttpClient
    {
        /// <summary>
        /// Static, so each construction through the URL overload overwrites it for every instance;
        /// it is read only as the fallback when no provider is passed.
        /// </summary>
        private static ProxyProvider m_proxyProvider;

        /// <summary>
        /// The handler must exist before HttpClient's base constructor runs, so it is built in the
        /// chained this(...) call ahead of the body.
        /// </summary>
        public WebHttpClient(string url, IServerCertificateValidator serverCertificateValidator, ProxyProvider proxyProvider)
            : this(GetProxyHandler(serverCertificateValidator, proxyProvider))
        {
            BaseAddress = new Uri(url);
            // The setting is in seconds; it is multiplied by 1000 and read as milliseconds, so a
            // value of 30 gives a timeout of 30 seconds.
            Timeout = TimeSpan.FromMilliseconds(CustomSettings<SystemSettings, PlatformConfigSection>.Config.WebserviceTimeout * 1000);
            m_proxyProvider = proxyProvider;
        }

        public WebHttpClient(HttpMessageHandler handler) : base(handler) { }

        private static HttpMessageHandler GetProxyHandler(IServerCertificateValidator serverCertificateValidator, ProxyProvider proxyProvider)
        {
            var iwr = new HttpClientHandler
            {
                ClientCertificateOptions = ClientCertificateOption.Manual,
                ServerCertificateCustomValidationCallback = serverCertificateValidator.ServerCertificateValidationCallback
            };

            // With proxies disabled, the handler keeps HttpClientHandler's default proxy behaviour
            // and neither provider is consulted.
            if (CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseProxy)
            {
                iwr.UseProxy = true;
                iwr.Proxy = (proxyProvider ?? m_proxyProvider).DefineProxy();
            }

            return iwr;
        }
    }
}
