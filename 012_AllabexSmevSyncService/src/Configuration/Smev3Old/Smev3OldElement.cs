/*
 * Describes one configured entry: the database connection it inherits, two environment flags and a
 * processing interval, each read from and written to the element's attribute bag by its key.
 */
using System.Configuration;
using Allabex.Core.Configuration;

namespace Allabex.Smev.Sync.Service.Configuration.Smev3Old
{
    public class Smev3OldElement : DbConfigurationElement
    {
        #region Constants
        private const string TestEnvProperty = "testEnv";
        private const string ProdEnvProperty = "prodEnv";
        private const string ProcessingIntervalProperty = "processingInterval";
        #endregion

        #region Public Properties
        /// <summary>
        /// All three attributes are marked required, so the declared defaults do not stand in for
        /// an attribute missing from the configuration.
        /// </summary>
        [ConfigurationProperty(TestEnvProperty, IsRequired = true, DefaultValue = false)]
        public bool TestEnv
        {
            get => (bool)this[TestEnvProperty];
            set => this[TestEnvProperty] = value;
        }

        [ConfigurationProperty(ProdEnvProperty, IsRequired = true, DefaultValue = false)]
        public bool ProdEnv
        {
            get => (bool) this[ProdEnvProperty];
            set => this[ProdEnvProperty] = value;
        }

        [ConfigurationProperty(ProcessingIntervalProperty, IsRequired = true, DefaultValue = 0)]
        public int ProcessingInterval
        {
            get => (int) this[ProcessingIntervalProperty];
            set => this[ProcessingIntervalProperty] = value;
        }
        #endregion
    }
}
