/*
 * Keeps named settings profiles in memory and mirrors each to a file of its settings array in the
 * profiles folder. LoadConfigurationProfiles reloads the folder, then copies in profile files from
 * the startup folder whose names are not yet known. Import and save write the file first and then
 * record the profile. Apply copies a stored profile's values into a live section. Read and the
 * writes use the same string-array form, which lets files round-trip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Allabex.Core.Serialization;
using Allabex.Core.Utils;

namespace Allabex.Core.Configuration
{
    /// <summary>
    /// Settings profiles kept as files "&lt;name&gt;.profile" (the values of a
    /// <see cref="PlatformConfigSection"/>) in the folder "ConfigurationProfiles" of the user's
    /// application data; profile files put beside the program are taken in when the profiles are
    /// loaded.
    /// </summary>
    public class ConfigurationProfileManager : IConfigurationProfileManager<PlatformConfigSection>
    {
        private const string ProfileExtension = ".profile";

        /// <summary>
        /// Names compare case-insensitively, so "Main.profile" and "main.profile" are the same
        /// profile.
        /// </summary>
        private readonly Dictionary<string, PlatformConfigSection> m_profiles = new Dictionary<string, PlatformConfigSection>(StringComparer.OrdinalIgnoreCase);

        public static string ProfilesPath
        {
            // Recomputed on each call from the application data path.
            get { return Path.Combine(PathHelper.ApplicationDataPath, "ConfigurationProfiles"); }
        }

        public IDictionary<string, PlatformConfigSection> Profiles
        {
            get { return m_profiles; }
        }

        public bool HasProfileName(string profileName)
        {
            // Null or empty is rejected before the lookup, because a null key would make the
            // dictionary throw.
            return !string.IsNullOrEmpty(profileName) && m_profiles.ContainsKey(profileName);
        }

        public string[] LoadConfigurationProfiles()
        {
            // Reloads from scratch: profiles held only in memory are dropped.
            m_profiles.Clear();
            if (Directory.Exists(ProfilesPath))
            {
                foreach (var file in Directory.GetFiles(ProfilesPath, "*" + ProfileExtension))
                    m_profiles[Path.GetFileNameWithoutExtension(file)] = Read(file);
            }

            var imported = new List<string>();
            // Falls back to the executable's folder when no application context exists.
            var startupPath = ApplicationContext.Current == null ? AppDomain.CurrentDomain.BaseDirectory : ApplicationContext.Current.StartupPath;
            foreach (var file in Directory.GetFiles(startupPath, "*" + ProfileExtension))
            {
                string profileName;
                // Only names not already loaded are imported, so a file beside the program never
                // replaces a profile in the folder.
                if (!HasProfileName(Path.GetFileNameWithoutExtension(file)) && ImportProfile(file, false, out profileName))
                    imported.Add(GetFileName(profileName));
            }
            // Returns the paths the imported profiles were written to, in the profiles folder, not
            // the source paths.
            return imported.ToArray();
        }

        public bool ImportProfile(string fileName, bool overwrite, out string profileName)
        {
            profileName = Path.GetFileNameWithoutExtension(fileName);
            // An existing name is kept unless overwrite is set.
            if (HasProfileName(profileName) && !overwrite)
                return false;
            var profile = Read(fileName);
            Directory.CreateDirectory(ProfilesPath);
            // The directory is created first, because the folder may not exist yet on a first
            // import.
            Serializer.XmlSerializeToFile(profile.GetSettingsArray(), GetFileName(profileName));
            m_profiles[profileName] = profile;
            return true;
        }

        public bool RemoveProfile(string profileName)
        {
            if (!HasProfileName(profileName))
                return false;
            var file = GetFileName(profileName);
            if (File.Exists(file))
                File.Delete(file);
            // Deletes the file when it exists, then drops the entry; the result comes from the
            // dictionary removal.
            return m_profiles.Remove(profileName);
        }

        public void ApplyProfileToMainConfiguration(string profileKey, PlatformConfigSection settings)
        {
            PlatformConfigSection profile;
            // An unknown key leaves the settings unchanged.
            if (m_profiles.TryGetValue(profileKey, out profile))
                settings.SetSettingsArray(profile.GetSettingsArray());
        }

        public void SaveConfigurationProfiles(string profileKey, PlatformConfigSection settings)
        {
            // No profile named (the compact login window has no profile field): nothing to save.
            if (string.IsNullOrEmpty(profileKey))
                return;
            // Stores a copy, so later edits to the live settings do not change the saved profile.
            var profile = new PlatformConfigSection();
            profile.SetSettingsArray(settings.GetSettingsArray());
            Directory.CreateDirectory(ProfilesPath);
            Serializer.XmlSerializeToFile(profile.GetSettingsArray(), GetFileName(profileKey));
            m_profiles[profileKey] = profile;
        }

        private static PlatformConfigSection Read(string file)
        {
            var profile = new PlatformConfigSection();
            // Reads the array form that GetSettingsArray writes.
            profile.SetSettingsArray(Serializer.XmlDeserializeFromFile<string[]>(file));
            return profile;
        }

        private static string GetFileName(string profileName)
        {
            return Path.Combine(ProfilesPath, profileName + ProfileExtension);
        }
    }
}
