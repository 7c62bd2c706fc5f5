using Allabex.Core.Configuration;

namespace Allabex.SMEV.Common
{
    /// <summary>
    /// Настройки использования интернет-прокси.
    /// </summary>
    public class SmevInternetProxyConfig : ISmevInternetProxyConfig
    {
        /// <summary>
        /// Использовать сервис приложения для доступа в интернет.
        /// </summary>
        public bool UseAppSrvInet { get; set; } = true;

        /// <summary>
        /// Использовать прокси для доступа в интернет.
        /// </summary>
        public bool UseInternetProxy { get; set; }

        /// <summary>
        /// Использовать прокси сервисаприложения и для доступа в интернет.
        /// </summary>
        public bool UseWebAppProxyAsInternetProxy { get; set; }

        /// <summary>
        /// Использовать системные настройки для доступа в интернет.
        /// </summary>
        public bool UseDefaultInternetProxy { get; set; }

        /// <summary>
        /// Адрес прокси сервиса приложения для доступа в интернет.
        /// </summary>
        public string InternetProxyServer { get; set; }

        /// <summary>
        /// Порт прокси сервисаприложения для доступа в интернет.
        /// </summary>
        public int InternetProxyPort { get; set; } = 3128;

        /// <summary>
        /// Использовать учетные данные по умолчанию для прокси для доступа в интернет.
        /// </summary>
        public bool UseDefaultInternetCredentials { get; set; }

        /// <summary>
        /// Имя пользователя для прокси для доступа в интернет.
        /// </summary>
        public string InternetProxyLogin { get; set; } = string.Empty;

        /// <summary>
        /// Пароль пользователя для прокси для доступа в интернет.
        /// </summary>
        public string InternetProxyPassword
            {
            // Always returns the mask string, never the stored value, so a read of this property
            // does not expose the password.
            get => m_internetProxyPassword.GetValue();
            // The value is encrypted before it is stored; a failure to encrypt is rethrown with
            // the original exception as the inner one.
            set => m_internetProxyPassword.SetValue(value);
            }

        /// <summary>
        /// Получить распакованный пароль.
        /// </summary>
        /// <returns></returns>
        public string GetInternetProxyPassword()
            {
            // Returns the decrypted password, or null if nothing was stored or it cannot be
            // decrypted.
            return m_internetProxyPassword.GetUnprotectValue();
            }

        #region Private attributes

        /// <summary>
        /// Holds only the encrypted form in memory; the plain text is produced only on request.
        /// </summary>
        private readonly ProtectValueBase m_internetProxyPassword = new ProtectValue();

        #endregion
    }
}
