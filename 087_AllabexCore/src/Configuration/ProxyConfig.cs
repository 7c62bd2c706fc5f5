namespace Allabex.Core.Configuration
{
    /// <summary>
    /// Proxy server for outgoing requests to outside services: none, the system's, or the given
    /// server, with the given login or the default network credentials.
    /// </summary>
    public class ProxyConfig
    {
        public bool UseProxy { get; set; }

        public bool UseDefaultProxy { get; set; }

        public string ProxyServer { get; set; }

        public string ProxyLogin { get; set; }

        public string ProxyPassword { get; set; }
    }
}
