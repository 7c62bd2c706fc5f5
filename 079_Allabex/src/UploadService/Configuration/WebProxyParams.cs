namespace Allabex.UploadService.Configuration
{
    /// <summary>
    /// Web proxy used for monitoring and crypto traffic; an empty Login means the process's own
    /// credentials.
    /// </summary>
    public class WebProxyParams
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
    }
}
