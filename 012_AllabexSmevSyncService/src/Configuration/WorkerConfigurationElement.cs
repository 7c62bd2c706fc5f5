/*
 * Exposes two optional attributes of a worker configuration element through the
 * ConfigurationElement indexer: an integer cycle delay that defaults to 0 and a boolean that
 * defaults to false.
 */
using System.Configuration;

namespace Allabex.Smev.Sync.Service.Configuration
{
    public class WorkerConfigurationElement : ConfigurationElement
    {
        private const string CycleDelayProperty = "cycleDelay";
        
        private const string LogEmptyLogProperty = "logEmptyLog";

        /// <summary>
        /// When the attribute is absent, the indexer returns DefaultValue, so the cast to int
        /// receives 0 rather than null.
        /// </summary>
        [ConfigurationProperty(CycleDelayProperty, IsRequired = false, DefaultValue = 0)]
        public int CycleDelay
        {
            get => (int)this[CycleDelayProperty];
            set => this[CycleDelayProperty] = value;
        }

        [ConfigurationProperty(LogEmptyLogProperty, IsRequired = false, DefaultValue = false)]
        public bool LogEmptyLog
        {
            get => (bool)this[LogEmptyLogProperty];
            set => this[LogEmptyLogProperty] = value;
        }
    }
}
