using System.Collections.Generic;

namespace Allabex.Core.Configuration
{
    /// <summary>
    /// The settings profiles of the application (named sets of settings, e.g. per workplace): the
    /// application can start with one of them instead of its own settings.
    /// </summary>
    public interface IConfigurationProfileManager<T>
    {
        /// <summary>
        /// The profiles by name.
        /// </summary>
        IDictionary<string, T> Profiles { get; }

        bool HasProfileName(string profileName);

        /// <summary>
        /// Reads the saved profiles, and takes in the profile files put beside the program; returns
        /// the files of the profiles taken in.
        /// </summary>
        string[] LoadConfigurationProfiles();

        /// <summary>
        /// Takes in the profile file <paramref name="fileName"/>; false when a profile of its name
        /// exists and is not to be overwritten.
        /// </summary>
        bool ImportProfile(string fileName, bool overwrite, out string profileName);

        bool RemoveProfile(string profileName);

        /// <summary>
        /// Puts the values of the profile <paramref name="profileKey"/> into <paramref name="settings"/>.
        /// </summary>
        void ApplyProfileToMainConfiguration(string profileKey, T settings);

        /// <summary>
        /// Saves <paramref name="settings"/> as the profile <paramref name="profileKey"/>.
        /// </summary>
        void SaveConfigurationProfiles(string profileKey, T settings);
    }
}
