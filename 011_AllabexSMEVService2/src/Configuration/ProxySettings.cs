/*
 * Proxy settings bound as the optional Proxy of each Smev3Settings entry; the properties are plain
 * values with no checks of their own.
 */
namespace Allabex.SMEV.Service2.Configuration;

/// <summary>
/// Настройки прокси.
/// </summary>
public class ProxySettings
{
    public bool Enabled { get; set; }
    public bool UseDefaultProxy { get; set; }
    public string Host { get; set; }
    public int Port { get; set; }
    public bool UseDefaultCredentials { get; set; }
    public string Login { get; set; }
    public string Password { get; set; }
}
