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
    }
}
