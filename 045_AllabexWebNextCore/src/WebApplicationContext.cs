using Allabex.Core;
using Microsoft.Extensions.Configuration;

namespace Allabex.WebNext.Core
{
    /// <summary>
    /// The running web application: the application context of a web host, with the host's
    /// configuration.
    /// </summary>
    public class WebApplicationContext : ApplicationContext
    {
        /// <summary>
        /// The context of the running web application; null until the host sets one.
        /// </summary>
        public new static WebApplicationContext Current
        {
            get => ApplicationContext.Current as WebApplicationContext;
            set => ApplicationContext.Current = value;
        }

        /// <summary>
        /// Product number of the web application; its licence is asked for by it.
        /// </summary>
        public ProjectNumbers ProjectNumber { get; set; }

        /// <summary>
        /// The application takes licences (its licensing mode is not None).
        /// </summary>
        public bool UseLicensing => LicensingMode != Allabex.DbClient.LicensingMode.None;

        /// <summary>
        /// Configuration of the web host.
        /// </summary>
        public IConfiguration Configuration { get; set; }
    }
}
