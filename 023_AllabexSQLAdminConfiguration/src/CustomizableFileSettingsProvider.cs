using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Allabex.SQLAdmin.Configuration
{
    /// <summary>
    /// Keeps the program's settings in an XML file of the local application data folder, in a
    /// subfolder named IxterenUserName (shared by all instances), so each named user of the
    /// program has his own settings.
    /// </summary>
    public class CustomizableFileSettingsProvider
    {
        public static string IxterenUserName { get; set; }

        private static string FilePath
        {
            get
            {
                var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Application.ProductName, IxterenUserName ?? "");
                return Path.Combine(dir, "user.config");
            }
        }

        public SettingsPropertyValue GetPreviousVersion(SettingsContext context, SettingsProperty property)
        {
            // the file keeps no earlier versions: the value is read from the one there is
            var values = new SettingsPropertyCollection { property };
            return GetPropertyValues(context, values)[property.Name];
        }

        public SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection properties)
        {
            var stored = Load();
            var result = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in properties)
            {
                var value = new SettingsPropertyValue(property);
                var element = stored.Element(property.Name);
                if (element != null)
                {
                    value.SerializedValue = element.Value;
                    value.IsDirty = false;
                }
                result.Add(value);
            }
            return result;
        }

        public void Reset(SettingsContext context)
        {
            if (File.Exists(FilePath))
                File.Delete(FilePath);
        }

        public void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection values)
        {
            var stored = Load();
            foreach (SettingsPropertyValue value in values)
            {
                if (!value.IsDirty)
                    continue;
                stored.SetElementValue(value.Name, value.SerializedValue as string ?? "");
            }
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            stored.Save(FilePath);
        }

        public void Upgrade(SettingsContext context, SettingsPropertyCollection properties)
        {
            // one file for all versions: nothing to carry over
        }

        private static XElement Load()
        {
            return File.Exists(FilePath) ? XElement.Load(FilePath) : new XElement("settings");
        }
    }
}
