using System;

namespace Allabex.Core.Configuration
{
    /// <summary>
    /// The configuration of the desktop application: where its settings are kept, and the changes
    /// of its settings, told through <see cref="ConfigurationChanged"/>.
    /// </summary>
    public static class PlatformConfigurationManager
    {
        public static event EventHandler<ConfigurationChangedEventArgs> ConfigurationChanged;

        /// <summary>
        /// The file the settings of the application are kept in.
        /// </summary>
        public static string GetConfigurationPath()
        {
            return SystemSettings.ConfigurationFile;
        }

        /// <summary>
        /// Tells that the setting <paramref name="parameterName"/> has changed.
        /// </summary>
#if NETFRAMEWORK
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<System.Configuration.Configuration, PlatformConfigSection> s_configurationUpdates =
            new System.Runtime.CompilerServices.ConditionalWeakTable<System.Configuration.Configuration, PlatformConfigSection>();

        /// <summary>
        /// The configuration a settings update is prepared in: the application's configuration;
        /// null when it cannot be opened.
        /// </summary>
        public static System.Configuration.Configuration LoadConfigurationUpdate()
        {
            try
            {
                return System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
            }
            catch (System.Configuration.ConfigurationErrorsException)
            {
                return null;
            }
        }

        /// <summary>
        /// Keeps <paramref name="section"/> as the settings update prepared in <paramref name="configuration"/>.
        /// </summary>
        internal static void SetConfigurationUpdate(System.Configuration.Configuration configuration, PlatformConfigSection section)
        {
            s_configurationUpdates.Remove(configuration);
            s_configurationUpdates.Add(configuration, section);
        }

        /// <summary>
        /// Writes the values set in the settings update prepared in <paramref name="configuration"/>
        /// to the settings-update file in <paramref name="updateDir"/> (merged into the settings of
        /// each client at its next start); the file's path, or null when no update was prepared.
        /// </summary>
        public static string SaveConfigurationUpdate(System.Configuration.Configuration configuration, string updateDir)
        {
            PlatformConfigSection section;
            if (!s_configurationUpdates.TryGetValue(configuration, out section))
                return null;
            System.IO.Directory.CreateDirectory(updateDir);
            var file = System.IO.Path.Combine(updateDir, System.IO.Path.GetFileName(CustomSettings<SystemSettings, PlatformConfigSection>.ConfigurationUpdateFile));
            Serialization.Serializer.XmlSerializeToFile(section.GetSettingsArray(), file);
            return file;
        }
#endif

        public static void OnConfigurationChanged(string parameterName)
        {
            var handler = ConfigurationChanged;
            if (handler != null)
                handler(null, new ConfigurationChangedEventArgs(parameterName));
        }
    }
}
