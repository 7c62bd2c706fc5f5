namespace Allabex.ServiceFias
{
    /// <summary>
    /// Прокси сервера
    /// </summary>
    public enum ProxyMode
    {
        /// <summary>
        /// Disabled, system default proxy, or proxy from user settings.
        /// </summary>
        Disabled,
        Default,
        UserSettings
    }
}
