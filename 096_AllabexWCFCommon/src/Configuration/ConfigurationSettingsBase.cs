using System;
using System.Configuration;

namespace Allabex.WCF.Common.Configuration
{
    /// <summary>
    /// Base of the settings sections: the section remembers the configuration (file) it was read
    /// from, so it can be saved to it and read from it again.
    /// </summary>
    public abstract class ConfigurationSettingsBase : ConfigurationSection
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
        /// Declares properties in code (Properties.Add); the section's attributes declare the others.
        /// </summary>
        protected virtual void Init()
        {
        }

        /// <summary>
        /// The configuration the section belongs to.
        /// </summary>
        public System.Configuration.Configuration Configuration { get; set; }

        /// <summary>
        /// Writes the section to its configuration file.
        /// </summary>
        /// <exception cref="InvalidOperationException">The section has no configuration.</exception>
        public virtual void Save()
        {
            if (Configuration == null)
                throw new InvalidOperationException("Невозможно сохранить настройки: не задана конфигурация.");

            Configuration.Save(ConfigurationSaveMode.Full, false);
        }

        /// <summary>
        /// Reads the settings from the configuration file again.
        /// </summary>
        public abstract void Refresh();

        /// <summary>
        /// Opens the configuration file again, so the named section is read from the disk.
        /// </summary>
        protected void Refresh(string sectionName)
        {
            if (Configuration == null)
                throw new InvalidOperationException("Невозможно обновить настройки: не задана конфигурация.");

            ConfigurationManager.RefreshSection(sectionName);
            Configuration = GetExeConfiguration(Configuration.FilePath);
        }

        public abstract void Reset();

        public abstract void CopyTo(ConfigurationSettingsBase settings);

        public abstract ConfigurationSettingsBase Copy();

        public abstract ConfigurationSettingsBase GetDefaultValues();

        /// <summary>
        /// The named section of the configuration.
        /// </summary>
        protected ConfigurationSettingsBase GetSettingsFromConfiguration(System.Configuration.Configuration configuration, string sectionName)
        {
            return (ConfigurationSettingsBase)configuration.GetSection(sectionName);
        }

        /// <summary>
        /// The configuration file of the running program.
        /// </summary>
        public static System.Configuration.Configuration GetDefaultConfiguration()
        {
            return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        }

        /// <summary>
        /// The configuration in the given file.
        /// </summary>
        public static System.Configuration.Configuration GetExeConfiguration(string configFile)
        {
            var map = new ExeConfigurationFileMap { ExeConfigFilename = configFile };
            return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
        }
    }
}
