using Allabex.Core.Configuration;

namespace Allabex.Svod.Utils
{
    /// <summary>
    /// The application's settings kept by name (the platform section's settings), each read with the value to take when
    /// it is not set.
    /// </summary>
    public static class SvodConfigurationAgent
    {
        public static string Get(string key, string defaultValue)
        {
            return PlatformConfigSection.Config.Settings.Get(key, defaultValue);
        }

        public static int Get(string key, int defaultValue)
        {
            return PlatformConfigSection.Config.Settings.Get(key, defaultValue);
        }
    }
}
