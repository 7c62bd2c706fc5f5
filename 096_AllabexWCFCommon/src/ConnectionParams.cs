/*
 * Runtime connection parameters for a service, built from a ConnectionSettingsConfigurationElement
 * by CreateFromConfigSettings. The address, user name and password live in the inherited Address;
 * timeout and proxy live here. Both constructors set the default timeout and a fresh
 * ProxyConnectionParams, and Clone gives the copy its own proxy clone.
 */
using System;
using Allabex.WCF.Common.Configuration;

namespace Allabex.WCF.Common
{
    /// <summary>
    /// How to reach a service: its address, the timeout (seconds) and the proxy.
    /// </summary>
    [Serializable]
    public class ConnectionParams : BaseConnectionParams
    {
        /// <summary>
        /// Same 60 seconds as the Timeout default of ConnectionSettingsConfigurationElement.
        /// </summary>
        public const int DefaultTimeout = 60;

        public ConnectionParams()
        {
            Timeout = DefaultTimeout;
            Proxy = new ProxyConnectionParams();
        }

        public ConnectionParams(string address)
            : base(address)
        {
            Timeout = DefaultTimeout;
            Proxy = new ProxyConnectionParams();
        }

        public int Timeout { get; set; }

        public bool UseProxy { get; set; }

        public ProxyConnectionParams Proxy { get; set; }

        public override object Clone()
        {
            var clone = (ConnectionParams)base.Clone();
            // Proxy has a public setter and may have been set to null; in that case the clone's
            // Proxy is left as base.Clone produced it.
            if (Proxy != null)
                clone.Proxy = (ProxyConnectionParams)Proxy.Clone();
            return clone;
        }

        /// <summary>
        /// Connection parameters from a configuration element.
        /// </summary>
        public static ConnectionParams CreateFromConfigSettings(ConnectionSettingsConfigurationElement settings)
        {
            // A null or empty address uses the parameterless constructor. When settings.Proxy is
            // null, the result keeps the default proxy from the constructor.
            var result = string.IsNullOrEmpty(settings.Address) ? new ConnectionParams() : new ConnectionParams(settings.Address);
            result.Address.UserName = settings.Login;
            result.Address.Password = settings.Password;
            result.Timeout = settings.Timeout;
            result.UseProxy = settings.UseProxy;
            if (settings.Proxy != null)
            {
                result.Proxy = string.IsNullOrEmpty(settings.Proxy.Address) ? new ProxyConnectionParams() : new ProxyConnectionParams(settings.Proxy.Address);
                result.Proxy.Login = settings.Proxy.Login;
                result.Proxy.Password = settings.Proxy.Password;
                result.Proxy.UseDefaultWebProxy = settings.Proxy.UseDefaultWebProxy;
                result.Proxy.BypassProxyOnLocal = settings.Proxy.BypassProxyOnLocal;
            }
            return result;
        }
    }
}
