using System.Net;
using Allabex.Core.Configuration;
using Allabex.WCF.Common;

namespace Allabex.Webservice.Lib.Client
{
    /// <summary>
    /// Web access of the outside services the jobs call, as the platform settings set it.
    /// </summary>
    /// <remarks>
    /// Written here rather than in 132: its parameter is the connection of the upload service
    /// (Allabex.WCF.Common, 079), which 031 references and 132 does not.
    /// </remarks>
    public static class ServiceHelper
    {
        /// <summary>
        /// The proxy a request goes through: none when <paramref name="connectionParams"/> is given
        /// and uses no proxy; else the proxy of the platform settings: none unless UseProxy, the
        /// system proxy with the process's credentials when UseDefaultProxy, else ProxyServer with
        /// ProxyLogin and ProxyPassword.
        /// </summary>
        public static IWebProxy DefineProxy(ConnectionParams connectionParams = null)
        {
            if (connectionParams != null && !connectionParams.UseProxy)
                return null;
            var config = CustomSettings<SystemSettings, PlatformConfigSection>.Config;
            if (!config.UseProxy)
                return null;
            if (config.UseDefaultProxy)
            {
                var proxy = WebRequest.DefaultWebProxy;
                if (proxy != null)
                    proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                return proxy;
            }
            return new WebProxy(config.ProxyServer)
            {
                Credentials = new NetworkCredential(config.ProxyLogin, config.ProxyPassword)
            };
        }

        /// <summary>
        /// Imports the users of the authorization service into the database <paramref name="dataBase"/> on
        /// <paramref name="server"/>, signed in as <paramref name="userName"/>.
        /// </summary>
        public static void ImportUsers(string userName, string password, Allabex.DbClient.DataSourceTypes dataSourceType, string server, string dataBase)
        {
            throw new System.NotSupportedException("The import of users from the authorization service is shown in no part.");
        }
    }
}
