namespace Allabex.Core.Configuration
{
    /// <summary>
    /// Settings of the platform, with <see cref="PlatformConfigSection"/> as their section.
    /// </summary>
    public class SystemSettings : CustomSettings<SystemSettings, PlatformConfigSection>
    {
        /// <summary>
        /// File name of the assembly with the application's domain objects, given to
        /// <see cref="Initialize"/>.
        /// </summary>
        public static string DomainObjectsAssembly { get; private set; }

        /// <summary>
        /// The application runs on a web server rather than on the user's desktop.
        /// </summary>
        public static bool IsWebApplication { get; private set; }

        /// <summary>
        /// File the settings of the application are kept in between runs: in the user's application
        /// data folder, named after the application's executable.
        /// </summary>
        public static string ConfigurationFile { get; set; }

        /// <summary>
        /// Starts the settings of the application: remembers its domain objects assembly and reads
        /// the settings kept by the last run, if any.
        /// </summary>
        public static void Initialize(string domainObjectsAssembly, bool isWebApplication)
        {
            DomainObjectsAssembly = domainObjectsAssembly;
            IsWebApplication = isWebApplication;
            if (ConfigurationFile == null)
            {
                var entry = System.Reflection.Assembly.GetEntryAssembly();
                var name = entry != null ? entry.GetName().Name : "Allabex";
                ConfigurationFile = System.IO.Path.Combine(
                    System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Allabex"),
                    name + ".settings.xml");
            }
            if (System.IO.File.Exists(ConfigurationFile))
                Config.SetSettingsArray(Serialization.Serializer.XmlDeserializeFromFile<string[]>(ConfigurationFile));
        }

        /// <summary>
        /// The configuration section of the application as the section type <typeparamref name="T"/>:
        /// the first call for a type makes the application's section one of that type, with the
        /// values it held.
        /// </summary>
        public static T GetSection<T>() where T : PlatformConfigSection, new()
        {
            var section = Config as T;
            if (section == null)
            {
                section = new T();
                section.SetSettingsArray(Config.GetSettingsArray());
                section.UserApplicationName = Config.UserApplicationName;
                Config = section;
            }
            return section;
        }

        /// <summary>
        /// Writes the values of the configuration section to <see cref="ConfigurationFile"/>.
        /// </summary>
        public void SaveConfiguration()
        {
            ForceSaveConfiguration();
        }

        /// <summary>
        /// Writes the values of the configuration section to <see cref="ConfigurationFile"/>.
        /// </summary>
        public void ForceSaveConfiguration()
        {
            if (ConfigurationFile == null)
                return;
            var folder = System.IO.Path.GetDirectoryName(ConfigurationFile);
            if (!string.IsNullOrEmpty(folder))
                System.IO.Directory.CreateDirectory(folder);
            Serialization.Serializer.XmlSerializeToFile(Config.GetSettingsArray(), ConfigurationFile);
        }

        /// <summary>
        /// The application's configuration section.
        /// </summary>
        public PlatformConfigSection ConfigurationSection
        {
            get { return Config; }
        }

        public string UserApplicationName
        {
            get { return Config.UserApplicationName; }
        }

        public string UserName
        {
            get { return Config.UserName; }
        }

        public string DataBase
        {
            get { return Config.DataBase; }
            set { Config.DataBase = value; }
        }

        public bool IsNavigatorCaching
        {
            get { return Config.IsNavigatorCaching; }
        }

        /// <summary>
        /// Where the shared cache is kept (<see cref="Allabex.Core.Configuration.CacheStorageType.None"/>: no shared cache).
        /// </summary>
        public CacheStorageType CacheStorageType
        {
            get { return Config.CacheStorageType; }
        }

        /// <summary>
        /// Name of the product complex the user works in (the caption of the desktop alerts); null until the application sets it.
        /// </summary>
        public string ComplexName { get; set; }
    }
}
