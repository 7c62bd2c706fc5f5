/*
 * Defines a configuration element with a required integer terminate interval and a required
 * logging switch. Both are read and written through the base indexer by attribute name.
 */
using System.Configuration;

namespace Allabex.Smev.Sync.Service.Configuration.MaintenanceService
{
    public class MaintenanceServiceElement : ConfigurationElement
    {
        private const string TerminateIntervalProperty = "terminateInterval";

        /// <summary>
        /// Declares no validator, so zero or negative values load exactly as given.
        /// </summary>
        [ConfigurationProperty(TerminateIntervalProperty, IsRequired = true, DefaultValue = 0)]
        public int TerminateInterval
        {
            get { return (int) this[TerminateIntervalProperty]; }
            set { this[TerminateIntervalProperty] = value; }
        }

        private const string EnableLoggingProperty = "enableLogging";

        [ConfigurationProperty(EnableLoggingProperty, IsRequired = true, DefaultValue = false)]
        public bool EnableLogging
        {
            get { return (bool)this[EnableLoggingProperty]; }
            set { this[EnableLoggingProperty] = value; }
        }
    }
}
