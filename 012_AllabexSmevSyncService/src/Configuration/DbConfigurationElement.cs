/*
 * Adds two required values to the worker configuration element: a connection-string name, which is
 * the element's key, and an enabled flag.
 */
using System.Configuration;

namespace Allabex.Smev.Sync.Service.Configuration
{
    public class DbConfigurationElement : WorkerConfigurationElement
    {
        private const string DbConnectionStringNameProperty = "dbConnectionStringName";
        private const string EnabledProperty = "enabled";

        /// <summary>
        /// Marked as the key, and the typed collections in this program also return it from
        /// GetElementKey.
        /// </summary>
        [ConfigurationProperty(DbConnectionStringNameProperty, IsRequired = true, IsKey = true)]
        public string DbConnectionStringName
        {
            get { return (string) this[DbConnectionStringNameProperty]; }
            set { this[DbConnectionStringNameProperty] = value; }
        }

        [ConfigurationProperty(EnabledProperty, IsRequired = true, DefaultValue = false)]
        public bool Enabled
        {
            get { return (bool)this[EnabledProperty]; }
            set { this[EnabledProperty] = value; }
        }
    }
}
