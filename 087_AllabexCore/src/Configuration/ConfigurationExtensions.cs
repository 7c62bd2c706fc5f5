using Microsoft.Extensions.Configuration;

namespace Allabex.Core.Configuration
{
    /// <summary>
    /// Reading single settings from a configuration section.
    /// </summary>
    public static class ConfigurationExtensions
    {
        /// <summary>
        /// The setting of the key converted to T, or the default value when the key is missing.
        /// </summary>
        public static T Get<T>(this IConfiguration configuration, string key, T defaultValue)
        {
            return configuration.GetValue(key, defaultValue);
        }
    }
}
