/*
 * Extends the database element with the settings for each Smev3Settings entry. These are separate
 * enable flags and integer intervals for the consumer, provider and processing parts, two
 * environment flags, an optional node id, and two optional switches. Each property reads and
 * writes the base indexer under its attribute name, so the constant must match the attribute
 * spelled in the config file exactly. All flags and intervals are required, so an entry that
 * leaves one out fails to load.
 */
using System.Configuration;

namespace Allabex.Smev.Sync.Service.Configuration.Smev3
{
    public class Smev3Element : DbConfigurationElement
    {
        private const string ConsumerEnabledProperty = "consumerEnabled";

        [ConfigurationProperty(ConsumerEnabledProperty, IsRequired = true, DefaultValue = false)]
        public bool ConsumerEnabled
        {
            get { return (bool)this[ConsumerEnabledProperty]; }
            set { this[ConsumerEnabledProperty] = value; }
        }

        private const string ConsumerIntervalProperty = "consumerInterval";

        /// <summary>
        /// Like the provider and processing intervals, this is a plain int with no validator, so
        /// zero or negative values load unchanged.
        /// </summary>
        [ConfigurationProperty(ConsumerIntervalProperty, IsRequired = true, DefaultValue = 0)]
        public int ConsumerInterval
        {
            get { return (int)this[ConsumerIntervalProperty]; }
            set { this[ConsumerIntervalProperty] = value; }
        }

        private const string ProviderEnabledProperty = "providerEnabled";

        [ConfigurationProperty(ProviderEnabledProperty, IsRequired = true, DefaultValue = false)]
        public bool ProviderEnabled
        {
            get { return (bool)this[ProviderEnabledProperty]; }
            set { this[ProviderEnabledProperty] = value; }
        }

        private const string ProviderIntervalProperty = "providerInterval";

        [ConfigurationProperty(ProviderIntervalProperty, IsRequired = true, DefaultValue = 0)]
        public int ProviderInterval
        {
            get { return (int)this[ProviderIntervalProperty]; }
            set { this[ProviderIntervalProperty] = value; }
        }

        private const string TestEnvProperty = "testEnv";

        /// <summary>
        /// TestEnv and ProdEnv are independent flags, and nothing in this element stops both from
        /// being true or both from being false.
        /// </summary>
        [ConfigurationProperty(TestEnvProperty, IsRequired = true, DefaultValue = false)]
        public bool TestEnv
        {
            get { return (bool)this[TestEnvProperty]; }
            set { this[TestEnvProperty] = value; }
        }

        private const string ProdEnvProperty = "prodEnv";

        [ConfigurationProperty(ProdEnvProperty, IsRequired = true, DefaultValue = false)]
        public bool ProdEnv
        {
            get { return (bool)this[ProdEnvProperty]; }
            set { this[ProdEnvProperty] = value; }
        }

        private const string ProcessingEnabledProperty = "processingEnabled";

        [ConfigurationProperty(ProcessingEnabledProperty, IsRequired = true, DefaultValue = false)]
        public bool ProcessingEnabled
        {
            get { return (bool)this[ProcessingEnabledProperty]; }
            set { this[ProcessingEnabledProperty] = value; }
        }

        private const string ProcessingIntervalProperty = "processingInterval";

        [ConfigurationProperty(ProcessingIntervalProperty, IsRequired = true, DefaultValue = 0)]
        public int ProcessingInterval
        {
            get { return (int)this[ProcessingIntervalProperty]; }
            set { this[ProcessingIntervalProperty] = value; }
        }

        private const string NodeIdProperty = "nodeId";

        /// <summary>
        /// Unlike the flags and intervals above, this attribute is not required, so an entry may
        /// leave it out.
        /// </summary>
        [ConfigurationProperty(NodeIdProperty, IsRequired = false, DefaultValue = null)]
        public string NodeId
        {
            get { return (string)this[NodeIdProperty]; }
            set { this[NodeIdProperty] = value; }
        }

        private const string MtomEnabledProperty = "mtomEnabled";

        /// <summary>
        /// MtomEnabled and ContentEnabled are the only settings here that are optional with a
        /// default of true, so leaving either out turns it on.
        /// </summary>
        [ConfigurationProperty(MtomEnabledProperty, IsRequired = false, DefaultValue = true)]
        public bool MtomEnabled
        {
            get { return (bool)this[MtomEnabledProperty]; }
            set { this[MtomEnabledProperty] = value; }
        }

        private const string ContentEnabledProperty = "contentEnabled";

        [ConfigurationProperty(ContentEnabledProperty, IsRequired = false, DefaultValue = true)]
        public bool ContentEnabled
        {
            get { return (bool)this[ContentEnabledProperty]; }
            set { this[ContentEnabledProperty] = value; }
        }
    }
}
