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
        public static void OnConfigurationChanged(string parameterName)
        {
            var handler = ConfigurationChanged;
            if (handler != null)
                handler(null, new ConfigurationChangedEventArgs(parameterName));
        }
    }
}
