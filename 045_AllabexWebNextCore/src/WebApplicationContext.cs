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
        /// Configuration of the web host.
        /// </summary>
        public IConfiguration Configuration { get; set; }
    }
}
