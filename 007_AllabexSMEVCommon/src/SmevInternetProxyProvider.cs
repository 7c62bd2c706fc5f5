using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Services.Common.Proxy;
using Allabex.SMEV.Utils.Web;
using Microsoft.Extensions.Options;
using System;
using System.Net;

namespace Allabex.SMEV.Common
{
    /// <summary>
    /// Провайдер настроек прокси SMEV.
    /// </summary>
    public class SmevInternetProxyProvider
        {
        #region Constructors

        /// <summary>
        /// The options values are read once here, so later changes to the options are not seen by
        /// this instance.
        /// </summary>
        public SmevInternetProxyProvider(IAppEnvironment appEnvironment, IOptions<ServiceConnectionConfig> serviceConnectionOptions, ProxyProvider proxyProvider, Func<ProxySettings> getProxySettings, IOptions<SmevInternetProxyConfig> smuInternetProxyOptions)
            {
            m_appEnvironment = appEnvironment;
            m_serviceConnectionConfig = serviceConnectionOptions.Value;
            m_proxyProvider = proxyProvider;
            m_getProxySettings = getProxySettings;
            m_smevInternetProxyConfig = smuInternetProxyOptions.Value;
            }

        #endregion Constructors

        #region Public

        #region Public = UseAppSrvInet =

        /// <summary>
        /// Надо ли считать которая для доступа в интернет должен использоваться прокси сервис приложения.
        /// </summary>
        public bool UseAppSrvInet => !m_appEnvironment.IsWebSide
                                     && m_serviceConnectionConfig.UseAppServer
                                     && m_smevInternetProxyConfig.UseAppSrvInet;

        #endregion UseAppSrvInet

        #region Public = GetProxySettings() =

        /// <summary>
        /// Получить параметры прокси SMEV.
        /// </summary>
        public SmevClientProxySettings GetProxySettings()
            {
            //клиентское приложеник для доступа к интернету испольщует прокси платформы
            if (m_appEnvironment.IsWebSide)
                {
                // The web side always uses the platform proxy and ignores the SMEV internet proxy
                // settings.
                return GetPlatformProxySettings();
                }

            //учет настроек прокси для доступа в интернет
            //для этого надо установить настройке "Использовать прокси сервис приложения и для доступа в интернет" в false

            //не использовать прокси в принципе

            if (!m_smevInternetProxyConfig.UseInternetProxy)
                {
                // This check comes first, so with UseInternetProxy off the other proxy settings
                // have no effect.
                return SmevProxySettingsProvider.GetNoProxy();
                }

            //использовать прокси сервис приложения

            if (m_smevInternetProxyConfig.UseWebAppProxyAsInternetProxy)
                {
                // Only when this is false are the custom server, port and credentials used.
                return GetPlatformProxySettings();
                }

            //использовать собственный прокси
            return GetProxySettings(m_smevInternetProxyConfig);
            }

        #endregion GetProxySettings

        #endregion Public

        #region Private

        private SmevClientProxySettings GetPlatformProxySettings()
            {
            // A null proxy from DefineProxy means no proxy, so UseProxy follows from it.
            IWebProxy proxy = m_proxyProvider.DefineProxy();
            ProxySettings proxySettings = m_getProxySettings();

            return new SmevClientProxySettings
                {
                UseProxy = proxy != null,
                UseDefaultProxy = proxySettings?.UseDefaultProxy ?? false,
                Proxy = proxy
                };
            }

        private static SmevClientProxySettings GetProxySettings(SmevInternetProxyConfig config)
            {
            var settings = new SmevProxySettings
                {
                UseProxy = config.UseInternetProxy,
                UseDefaultProxy = config.UseDefaultInternetProxy,
                Server = config.InternetProxyServer,
                Port = config.InternetProxyPort,
                UseDefaultCredentials = config.UseDefaultInternetCredentials,
                Login = config.InternetProxyLogin,
                Password = config.GetInternetProxyPassword()
                };

            // Password is the decrypted value, which may be null if it cannot be decrypted.
            return SmevProxySettingsProvider.GetProxy(settings);
            }

        #endregion Private

        #region Private attributes

        /// <summary>
        /// Окружение приложения в платформы, которая определяет способ получения настроек прокси.
        /// </summary>
        private readonly IAppEnvironment m_appEnvironment;

        /// <summary>
        /// Настройки подключения к сервису приложения.
        /// </summary>
        private readonly ServiceConnectionConfig m_serviceConnectionConfig;

        /// <summary>
        /// Провайдер настроек прокси для всех служб приложения.
        /// </summary>
        private readonly ProxyProvider m_proxyProvider;

        /// <summary>
        /// Получатель настроек конфигурации прокси (серверного и веб-приложения).
        /// </summary>
        private readonly Func<ProxySettings> m_getProxySettings;

        /// <summary>
        /// Настройки SMEV интернет прокси.
        /// </summary>
        private readonly SmevInternetProxyConfig m_smevInternetProxyConfig;

        #endregion Private attributes
    }
}
