namespace Allabex.Core.Configuration
{
    /// <summary>
    /// A configuration section that keeps its settings as a collection of named values
    /// (<see cref="Settings"/>), which can be read and written as one flat array of name/value pairs;
    /// <see cref="PlatformConfigSection"/> and the sections derived from it are such sections, so a
    /// section of one type can take over the values of another.
    /// </summary>
    public interface CollectionConfigSection
    {
        /// <summary>
        /// The named values of the section, e.g. Settings["ServiceSchemaURL"].
        /// </summary>
        SettingsSection Settings { get; }

        /// <summary>
        /// The configuration the section was read from.
        /// </summary>
        Microsoft.Extensions.Configuration.IConfigurationRoot ConfigurationRoot { get; set; }

        /// <summary>
        /// The values of the section as flat name/value pairs: name, value, name, value, ...
        /// </summary>
        string[] GetSettingsArray();

        /// <summary>
        /// Replaces the values of the section by the name/value pairs (as <see cref="GetSettingsArray"/> gives them).
        /// </summary>
        void SetSettingsArray(string[] settings);
    }
}
