namespace Allabex.Core.Configuration
{
    /// <summary>
    /// The application's settings: one shared settings object and the configuration section it
    /// holds, both reached statically.
    /// </summary>
    public abstract class CustomSettings<TCustomSettings, TConfigurationSection>
        where TCustomSettings : CustomSettings<TCustomSettings, TConfigurationSection>, new()
        where TConfigurationSection : class, new()
    {
        private static TCustomSettings s_instance;
        private static TConfigurationSection s_config;

        /// <summary>
        /// The shared settings object; made on first use.
        /// </summary>
        public static TCustomSettings Instance => s_instance ?? Create();

        /// <summary>
        /// The settings when they have been created; null before (unlike <see cref="Instance"/>,
        /// which creates them).
        /// </summary>
        public static TCustomSettings Created => s_instance;

        /// <summary>
        /// The configuration section of the application; an empty section until one is set.
        /// </summary>
        public static TConfigurationSection Config
        {
            get => s_config ?? (s_config = new TConfigurationSection());
            set => s_config = value;
        }

        /// <summary>
        /// Makes a new shared settings object, replacing the one there was.
        /// </summary>
        public static TCustomSettings Create()
        {
            s_instance = new TCustomSettings();
            return s_instance;
        }

        /// <summary>
        /// Makes a new shared settings object on the given configuration section.
        /// </summary>
        public static TCustomSettings Create(TConfigurationSection config)
        {
            Config = config;
            return Create();
        }

        private IConfigurationProfileManager<PlatformConfigSection> m_configurationProfileManager;

        /// <summary>
        /// The settings profiles of the application.
        /// </summary>
        public IConfigurationProfileManager<PlatformConfigSection> ConfigurationProfileManager
        {
            get { return m_configurationProfileManager ?? (m_configurationProfileManager = new ConfigurationProfileManager()); }
        }

        /// <summary>
        /// File of a settings update (values put into the application's settings at its next
        /// start, then removed).
        /// </summary>
        public static string ConfigurationUpdateFile
        {
            get { return System.IO.Path.Combine(Utils.PathHelper.ApplicationDataPath, "ConfigurationUpdate.xml"); }
        }

        /// <summary>
        /// Puts the values of a settings update, if there is one, into the settings; false when
        /// there is none or it cannot be read.
        /// </summary>
        public bool TryMergeWithConfigurationUpdate()
        {
            var section = Config as PlatformConfigSection;
            var file = ConfigurationUpdateFile;
            if (section == null || !System.IO.File.Exists(file))
                return false;
            string[] update;
            try
            {
                update = Serialization.Serializer.XmlDeserializeFromFile<string[]>(file);
            }
            catch (System.InvalidOperationException)
            {
                return false;
            }
            for (var i = 0; i + 1 < update.Length; i += 2)
                section.Settings[update[i]] = update[i + 1];
            System.IO.File.Delete(file);
            return true;
        }

#if NETFRAMEWORK
        /// <summary>
        /// The section a settings update prepared in <paramref name="configuration"/> starts from:
        /// the application's own values.
        /// </summary>
        public TConfigurationSection GetSection(System.Configuration.Configuration configuration)
        {
            return Config;
        }

        /// <summary>
        /// A section of default values for the settings update prepared in
        /// <paramref name="configuration"/>; the values set in it are written by
        /// <see cref="PlatformConfigurationManager.SaveConfigurationUpdate"/>.
        /// </summary>
        public TConfigurationSection CreateDefaultConfigurationUpdate(System.Configuration.Configuration configuration)
        {
            var section = (TConfigurationSection)System.Activator.CreateInstance(Config.GetType());
            var platformSection = section as PlatformConfigSection;
            if (platformSection != null)
                PlatformConfigurationManager.SetConfigurationUpdate(configuration, platformSection);
            return section;
        }
#endif

        private static IAppEnvironment s_appEnvironment;

        /// <summary>
        /// Environment of the application the settings belong to; null until it is set.
        /// </summary>
        protected static IAppEnvironment AppEnvironment => s_appEnvironment;

        public static void SetAppEnvironment(IAppEnvironment appEnvironment)
        {
            s_appEnvironment = appEnvironment;
        }

        /// <summary>
        /// The configuration section of these settings (the one <see cref="Config"/> holds).
        /// </summary>
        public TConfigurationSection ConfigurationSection => Config;

        /// <summary>
        /// Name of the section in the configuration.
        /// </summary>
        protected virtual string SectionName => typeof(TConfigurationSection).Name;

        /// <summary>
        /// The section read from its source: by default the one <see cref="Config"/> holds.
        /// </summary>
        protected virtual ConfigurationSectionProxy<TConfigurationSection> LoadSection()
        {
            return new ConfigurationSectionProxy<TConfigurationSection>(Config);
        }

        /// <summary>
        /// A proxy over the given section, or over the section read from its source when none is
        /// given.
        /// </summary>
        protected virtual ConfigurationSectionProxy<TConfigurationSection> CreateSectionProxyInternal(TConfigurationSection configurationSection)
        {
            return configurationSection != null ? new ConfigurationSectionProxy<TConfigurationSection>(configurationSection) : LoadSection();
        }

        /// <summary>
        /// Reads the section again from its source (dropping changes not saved).
        /// </summary>
        public void RefreshSection()
        {
            RefreshSectionInternal();
        }

        /// <summary>
        /// Reads the section again from its source; nothing to do for a section kept in memory.
        /// </summary>
        protected virtual void RefreshSectionInternal()
        {
        }
    }
}
