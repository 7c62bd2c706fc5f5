using System.Configuration;

namespace Allabex.WCF.Common.Configuration
{
    /// <summary>
    /// Base of the configuration elements of the settings sections.
    /// </summary>
    public abstract class ConfigurationElementBase : ConfigurationElement, IConfigurationElement
    {
        private ConfigurationPropertyCollection properties;

        /// <summary>
        /// The properties declared by attributes, then those Init adds in code.
        /// </summary>
        protected override ConfigurationPropertyCollection Properties
        {
            get
            {
                if (properties == null)
                {
                    properties = new ConfigurationPropertyCollection();
                    foreach (ConfigurationProperty property in base.Properties)
                        properties.Add(property);
                    Init();
                }
                return properties;
            }
        }

        /// <summary>
        /// Declares properties in code (Properties.Add); the element's attributes declare the others.
        /// </summary>
        protected virtual void Init()
        {
        }

        public abstract void CopyTo(ConfigurationElementBase settings);

        public abstract ConfigurationElementBase Copy();
    }
}
