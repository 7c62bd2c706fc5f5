using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Xml;
using Allabex.Core.Configuration;

namespace Allabex.Core.DomainControllers
{
    /// <summary>
    /// An application with a context of type <typeparamref name="TApplicationContext"/> and the
    /// settings <typeparamref name="TCustomSettings"/>, whose section
    /// <typeparamref name="TConfigurationSection"/> is read from the application's configuration
    /// file.
    /// </summary>
    public abstract class SmartApplication<TApplicationContext, TCustomSettings, TConfigurationSection> : SmartApplication
        where TApplicationContext : DesktopApplicationContext, new()
        where TCustomSettings : CustomSettings<TCustomSettings, TConfigurationSection>, new()
        where TConfigurationSection : class, new()
    {
        protected SmartApplication()
        {
        }

        protected override DesktopApplicationContext CreateApplicationContext()
        {
            return new TApplicationContext();
        }

        /// <summary>
        /// Registers the platform's resource assembly (its images and icons) with the resource
        /// provider, as the web start does.
        /// </summary>
        protected override void InitResources()
        {
            base.InitResources();
            ResourceProvider.ResourceProvider.AddResourceAssembly(Assembly.Load("Allabex.Core.Resources"));
            ResourceProvider.ResourceProvider.InitStyles();
        }

        /// <summary>
        /// Loads the settings: the section "SystemSettings" of the application's configuration
        /// file, whose attributes set the properties of the same names. With no file or no section the settings keep their defaults.
        /// </summary>
        protected override void InitSettings()
        {
            base.InitSettings();
            CustomSettings<TCustomSettings, TConfigurationSection>.Create();
            var section = new TConfigurationSection();
            var file = ConfigurationFile;
            if (File.Exists(file))
            {
                var document = new XmlDocument();
                document.Load(file);
                var element = document.DocumentElement == null ? null : document.DocumentElement["SystemSettings"];
                if (element != null)
                    ApplySettings(section, element);
            }
            CustomSettings<TCustomSettings, TConfigurationSection>.Config = section;
            // A product's section derived from the platform's is also the section the platform
            // code reads (CustomSettings<SystemSettings, PlatformConfigSection>.Config).
            var platformSection = section as PlatformConfigSection;
            if (platformSection != null)
                CustomSettings<SystemSettings, PlatformConfigSection>.Config = platformSection;
            // The values the user saved last time (SystemSettings.SaveConfiguration, e.g. from the login
            // window) go over the file's.
            SystemSettings.Initialize(SystemSettings.DomainObjectsAssembly, false);
            // No values saved yet: the user starts the application for the first time.
            ApplicationContext.IsFirstLaunch = !File.Exists(SystemSettings.ConfigurationFile);
        }

        /// <summary>
        /// The application's configuration file ("program.exe.config").
        /// </summary>
        protected virtual string ConfigurationFile
        {
            get
            {
                var entry = Assembly.GetEntryAssembly();
                return entry == null ? string.Empty : entry.Location + ".config";
            }
        }

        private static void ApplySettings(TConfigurationSection section, XmlElement element)
        {
            foreach (XmlAttribute attribute in element.Attributes)
            {
                var property = typeof(TConfigurationSection).GetProperty(attribute.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null || !property.CanWrite)
                    throw new InvalidOperationException(string.Format("Неизвестный параметр настроек \"{0}\" в разделе {1}.", attribute.Name, element.Name));
                var converter = TypeDescriptor.GetConverter(property.PropertyType);
                property.SetValue(section, converter.ConvertFromInvariantString(attribute.Value), null);
            }
        }
    }
}
