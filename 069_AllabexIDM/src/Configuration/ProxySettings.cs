using System;

#pragma warning disable CS8618

namespace Allabex.IDM.Configuration;

/// <summary>
/// Настройки прокси сервера для подключения к почтовому сервису
/// </summary>
[Serializable]
public class ProxySettings
{
    /// <summary>
    /// Сервер прокси
    /// </summary>
    public string Server { get; set; }

    /// <summary>
    /// Порт
    /// </summary>
    public int Port { get; set; }

    /// <summary>
    /// Логин
    /// </summary>
    public string Login { get; set; }

    /// <summary>
    /// Пароль
    /// </summary>
    public string Password { get; set; }
}
