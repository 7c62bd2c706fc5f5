namespace Allabex.Services.Common.Proxy
{
    /// <summary>
    /// How the application connects to its services (options class).
    /// </summary>
    public class ServiceConnectionConfig
    {
        /// <summary>
        /// Connect through the application server.
        /// </summary>
        public bool UseAppServer { get; set; }
    }
}
