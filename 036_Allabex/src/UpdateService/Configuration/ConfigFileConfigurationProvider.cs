using Microsoft.Extensions.Configuration;
using System.Xml;

namespace Allabex.UpdateService.Configuration
{
    /// <summary>
    /// Загрузчик настроек, записанных в xml-файле.
    /// </summary>
    public class ConfigFileConfigurationProvider: ConfigurationProvider
    {
        private string configFile;
        public ConfigFileConfigurationProvider(string configFile) {
            this.configFile = configFile;
        }

        public override void Load()
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(this.configFile);
            var settings = xmlDocument.SelectNodes("configuration/appSettings/add");
            foreach (XmlNode setting in settings) {
                // An add element without a key or value attribute throws NullReferenceException
                // here.
                var key = setting.Attributes["key"].Value;
                var value = setting.Attributes["value"].Value;
                // Data ignores key case and a repeat overwrites the earlier entry, so a later "A"
                // replaces an earlier "a".
                Data[key] = value;
            }
        }
    }
}
