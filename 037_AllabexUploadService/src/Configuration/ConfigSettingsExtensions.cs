using System.Net;

namespace Allabex.UploadService.Configuration
{
    public static class ConfigSettingsExtensions
    {
        /// <summary>
        /// Создает объект, который описывает прокси-сервер для доступа к монитроингу.
        /// </summary>
        /// <returns>Возвращает веб-прокси для доступа к монитроингу или null, если не используется.</returns>
        public static WebProxy CreateMonitoringWebProxy(this IConfigFileSettings settings)
        {
            if (!settings.MonitoringUseWebProxy)
                return null;

            // An empty or null login falls back to the process's default network credentials
            // instead of sending an empty user name.
            ICredentials webProxyCredentials = string.IsNullOrEmpty(settings.WebProxyParams.Login)
                                                   ? CredentialCache.DefaultNetworkCredentials
                                                   : new NetworkCredential(settings.WebProxyParams.Login, settings.WebProxyParams.Password);

            // Local addresses go direct, skipping the proxy.
            return new WebProxy(settings.WebProxyParams.Host, settings.WebProxyParams.Port) { BypassProxyOnLocal = true, Credentials = webProxyCredentials };
        }

        /// <summary>
        /// Создает объект, который описывает прокси-сервер для доступа к криптографии.
        /// </summary>
        /// <returns>Возвращает строку для прокси-сервера для доступа к криптографии или пустую строку, если не используется.</returns>
        public static string CreateCryptoWebProxy(this IConfigFileSettings settings)
        {
            // An empty string, not null, means no crypto proxy, so callers must test for empty.
            string proxyAddress = "";
            if (settings.CryptoUseWebProxy)
            {
                var uriBuilder = new System.UriBuilder("http", settings.WebProxyParams.Host, settings.WebProxyParams.Port)
                {
                    UserName = settings.WebProxyParams.Login,
                    Password = settings.WebProxyParams.Password,
                };

                proxyAddress = uriBuilder.Uri.ToString();
            }

            return proxyAddress;
        }
    }
}
