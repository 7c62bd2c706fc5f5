namespace Allabex.SMEV.Common
{
    /// <summary>
    /// Интерфейс настроек прокси при работе с интернетом.
    /// </summary>
    public interface ISmevInternetProxyConfig
        {
        /// <summary>
        /// Использовать сервис приложения для доступа в интернет.
        /// </summary>
        bool UseAppSrvInet { get; set; }

        /// <summary>
        /// Использовать прокси для доступа в интернет.
        /// </summary>
        bool UseInternetProxy { get; set; }

        /// <summary>
        /// Использовать прокси сервисаприложения и для доступа в интернет.
        /// </summary>
        bool UseWebAppProxyAsInternetProxy { get; set; }

        /// <summary>
        /// Использовать системные настройки для доступа в интернет.
        /// </summary>
        bool UseDefaultInternetProxy { get; set; }

        /// <summary>
        /// Адрес прокси сервиса приложения для доступа в интернет.
        /// </summary>
        string InternetProxyServer { get; set; }

        /// <summary>
        /// Порт прокси сервисаприложения для доступа в интернет.
        /// </summary>
        int InternetProxyPort { get; set; }

        /// <summary>
        /// Использовать учетные данные по умолчанию для прокси для доступа в интернет.
        /// </summary>
        bool UseDefaultInternetCredentials { get; set; }

        /// <summary>
        /// Имя пользователя для прокси для доступа в интернет.
        /// </summary>
        string InternetProxyLogin { get; set; }

        /// <summary>
        /// Пароль пользователя для прокси для доступа в интернет.
        /// </summary>
        string InternetProxyPassword { get; set; }

        /// <summary>
        /// Получить распакованный пароль.
        /// </summary>
        /// <returns></returns>
        string GetInternetProxyPassword();
        }
}
