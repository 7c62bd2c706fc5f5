namespace Allabex.Core.Configuration
{
    /// <summary>
    /// Holds the configuration section a settings object reads its values from.
    /// </summary>
    public class ConfigurationSectionProxy<TConfigurationSection>
    {
        public ConfigurationSectionProxy(TConfigurationSection section)
        {
            Section = section;
        }

        /// <summary>
        /// The section; null when the settings object has none.
        /// </summary>
        public TConfigurationSection Section { get; }
    }
}
