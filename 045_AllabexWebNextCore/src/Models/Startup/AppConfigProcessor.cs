using System.Collections.Generic;
using System.IO;
using System.Linq;
using Allabex.Core.Configuration;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Json;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Core.Models.Startup
{
    /// <summary>
    /// The platform settings of the application's configuration (the "SystemSettings" section), as the
    /// control panel shows and saves them: saved settings go into the application's settings file
    /// (appsettings.json), which the configuration then reads again.
    /// </summary>
    public class AppConfigProcessor
    {
        private const string SECTION = "SystemSettings";
        private const string CONFIG_FILE = "appsettings.json";

        private static IConfigurationRoot ConfigurationRoot => CustomSettings<SystemSettings, PlatformConfigSection>.Config.ConfigurationRoot;

        /// <summary>
        /// The settings of the platform section as the configuration holds them now.
        /// </summary>
        public IEnumerable<IConfigurationSection> GetWebConfigInfo()
        {
            return ConfigurationRoot.GetSection(SECTION).GetChildren();
        }

        /// <summary>
        /// Writes the settings by name into the platform section of the settings file.
        /// </summary>
        public void SaveWebConfig(Dictionary<string, string> data)
        {
            var source = ConfigurationRoot.Providers.OfType<JsonConfigurationProvider>().First(provider => provider.Source.Path == CONFIG_FILE).Source;
            var path = source.FileProvider.GetFileInfo(source.Path).PhysicalPath;
            var json = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
            if (json[SECTION] is not JObject section)
                json[SECTION] = section = new JObject();
            foreach (var pair in data)
                section[pair.Key] = pair.Value;
            File.WriteAllText(path, json.ToString());
            ConfigurationRoot.Reload();
        }
    }
}
