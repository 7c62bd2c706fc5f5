using System.Configuration;

namespace Allabex.WCF.Common.Configuration
{
    /// <summary>
    /// Base of the configuration elements of the settings sections.
    /// </summary>
    public abstract class ConfigurationElementBase : ConfigurationElement, IConfigurationElement
    {
        public abstract void CopyTo(ConfigurationElementBase settings);

        public abstract ConfigurationElementBase Copy();
    }
}
