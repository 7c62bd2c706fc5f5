namespace Allabex.SMEV.Utils.Web;

/// <summary>
/// Proxy as it is configured: server, port and credentials, or the system proxy.
/// </summary>
public class SmevProxySettings
{
    public bool UseProxy { get; set; }

    public bool UseDefaultProxy { get; set; }

    public string Server { get; set; }

    public int Port { get; set; }

    public bool UseDefaultCredentials { get; set; }

    public string Login { get; set; }

    public string Password { get; set; }
}
