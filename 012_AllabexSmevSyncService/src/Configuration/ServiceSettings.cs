/*
 * Exposes the program's custom configuration section. It groups two keyed collections of
 * per-database entries and one optional maintenance element. GetSection reads the section by its
 * fixed name and falls back to a new default instance, so callers get an object rather than null
 * when the config file has no such section.
 */
using Allabex.Smev.Sync.Service.Configuration.MaintenanceService;
using Allabex.Smev.Sync.Service.Configuration.Smev2;
using Allabex.Smev.Sync.Service.Configuration.Smev3;
using System.Configuration;

namespace Allabex.Smev.Sync.Service.Configuration
{
    public class ServiceSettings : ConfigurationSection
    {
        public const string SectionName = "ServiceSettings";

        public static ServiceSettings GetSection()
        {
            // The cast runs before the ?? operator, so a section registered under this name with
            // another type throws InvalidCastException instead of falling back.
            return (ServiceSettings) ConfigurationManager.GetSection(SectionName) ?? new ServiceSettings();
        }

        private const string Smev3SettingsProperty = "Smev3Settings";

        [ConfigurationProperty(Smev3SettingsProperty)]
        [ConfigurationCollection(typeof (Smev3Collection), AddItemName = "add", ClearItemsName = "clear")]
        public Smev3Collection Smev3
        {
            get { return (Smev3Collection) this[Smev3SettingsProperty]; }
        }

        private const string Smev2SettingsProperty = "Smev2Settings";

        [ConfigurationProperty(Smev2SettingsProperty)]
        [ConfigurationCollection(typeof (Smev2Collection), AddItemName = "add", ClearItemsName = "clear")]
        public Smev2Collection Smev2
        {
            get { return (Smev2Collection) this[Smev2SettingsProperty]; }
        }

        private const string MaintenanceServiceSettingsProperty = "MaintenanceServiceSettings";

        [ConfigurationProperty(MaintenanceServiceSettingsProperty, IsRequired = false)]
        public MaintenanceServiceElement MaintenanceService
        {
            get { return (MaintenanceServiceElement) this[MaintenanceServiceSettingsProperty]; }
        }
    }
}
