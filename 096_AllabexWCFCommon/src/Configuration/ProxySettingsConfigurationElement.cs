/*
 * Configuration element for a proxy server. It adds two settings to the inherited connection
 * settings: whether the system's default web proxy is used (true by default) and whether local
 * addresses bypass the proxy (false by default). Copy creates a new element and fills it through
 * CopyTo. ConnectionParams.CreateFromConfigSettings turns this element into ProxyConnectionParams.
 */
using System.ComponentModel;
using System.Configuration;

namespace Allabex.WCF.Common.Configuration
{
    /// <summary>
    /// The proxy server of a connection.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class ProxySettingsConfigurationElement : BaseConnectionSettingsConfigurationElement
    {
        [PropertyOrder(40)]
        [DisplayName("Прокси-сервер по умолчанию")]
        [ConfigurationProperty("UseDefaultWebProxy", DefaultValue = true, IsRequired = false)]
        public bool UseDefaultWebProxy
        {
            get { return (bool)this["UseDefaultWebProxy"]; }
            set { this["UseDefaultWebProxy"] = value; }
        }

        [PropertyOrder(50)]
        [DisplayName("Не использовать для локальных адресов")]
        [ConfigurationProperty("BypassProxyOnLocal", DefaultValue = false, IsRequired = false)]
        public bool BypassProxyOnLocal
        {
            get { return (bool)this["BypassProxyOnLocal"]; }
            set { this["BypassProxyOnLocal"] = value; }
        }

        /// <summary>
        /// The base CopyTo runs before the cast, so a target of another type already has the base
        /// settings written when InvalidCastException is thrown.
        /// </summary>
        public override void CopyTo(ConfigurationElementBase settings)
        {
            base.CopyTo(settings);
            var target = (ProxySettingsConfigurationElement)settings;
            target.UseDefaultWebProxy = UseDefaultWebProxy;
            target.BypassProxyOnLocal = BypassProxyOnLocal;
        }

        public override ConfigurationElementBase Copy()
        {
            var copy = new ProxySettingsConfigurationElement();
            CopyTo(copy);
            return copy;
        }
    }
}
