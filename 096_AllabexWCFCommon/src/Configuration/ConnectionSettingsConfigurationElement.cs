/*
 * Holds the connection settings that the configuration file and a property grid edit. The
 * inherited address and login are extended here with timeout, proxy use and a proxy element. Copy
 * and CopyTo produce an independent copy. PropertySorter, named in the TypeConverter attribute,
 * shows the properties in PropertyOrder order.
 */
using System.ComponentModel;
using System.Configuration;

namespace Allabex.WCF.Common.Configuration
{
    /// <summary>
    /// How to reach a service: address, login, password, timeout (seconds) and proxy.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class ConnectionSettingsConfigurationElement : BaseConnectionSettingsConfigurationElement
    {
        [PropertyOrder(40)]
        [DisplayName("Время ожидания (сек.)")]
        [ConfigurationProperty("Timeout", DefaultValue = 60, IsRequired = false)]
        public int Timeout
        {
            get { return (int)this["Timeout"]; }
            set { this["Timeout"] = value; }
        }

        [PropertyOrder(50)]
        [DisplayName("Использовать прокси-сервер")]
        [ConfigurationProperty("UseProxy", DefaultValue = false, IsRequired = false)]
        public bool UseProxy
        {
            get { return (bool)this["UseProxy"]; }
            set { this["UseProxy"] = value; }
        }

        [PropertyOrder(60)]
        [DisplayName("Прокси-сервер")]
        [ConfigurationProperty("Proxy", IsRequired = false)]
        public ProxySettingsConfigurationElement Proxy
        {
            get { return (ProxySettingsConfigurationElement)this["Proxy"]; }
            set { this["Proxy"] = value; }
        }

        /// <summary>
        /// The base CopyTo runs before the cast, so a target of another type gets
        /// InvalidCastException after the base settings were already written. The proxy is copied
        /// into the target's own proxy element instead of handing over this element's reference.
        /// </summary>
        public override void CopyTo(ConfigurationElementBase settings)
        {
            base.CopyTo(settings);
            var target = (ConnectionSettingsConfigurationElement)settings;
            target.Timeout = Timeout;
            target.UseProxy = UseProxy;
            Proxy.CopyTo(target.Proxy);
        }

        public override ConfigurationElementBase Copy()
        {
            var copy = new ConnectionSettingsConfigurationElement();
            CopyTo(copy);
            return copy;
        }
    }
}
