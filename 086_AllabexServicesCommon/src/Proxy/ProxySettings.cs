namespace Allabex.Services.Common.Proxy
{
    /// <summary>
    /// Proxy part of the platform settings: whether a proxy is used, the system one or a given
    /// server, and its credentials.
    /// </summary>
    public class ProxySettings
    {
        public bool UseProxy { get; set; }
        public bool UseDefaultProxy { get; set; }
        public string Server { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
    }
}
