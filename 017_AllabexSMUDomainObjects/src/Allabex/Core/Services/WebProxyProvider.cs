using System.Net;

namespace Allabex.Core.Services
{
    /// <summary>
    /// The proxy the outgoing web-service requests use.
    /// </summary>
    public static class WebProxyProvider
    {
        /// <summary>
        /// The proxy of the platform settings (the Webservice.Lib ServiceHelper.WebProxy); null means no proxy.
        /// </summary>
        public static IWebProxy DefineProxy()
        {
            return Allabex.Webservice.Lib.ServiceHelper.WebProxy;
        }
    }
}
