/*
 * Builds the SMU and SMEV settings from the values already held by the system settings. The shared
 * helper copies the system section's settings array into a new section of the target type. It then
 * passes that section to a factory, which records the application environment before creating the
 * settings.
 */
using Allabex.Core;
using Allabex.Core.Configuration;
using System;

namespace Allabex.SMEV.Common.Configuration
{
    public static class SettingsExtension
    {
        /// <summary>
        /// SMU settings are built before SMEV settings, and each is skipped on its own if already
        /// created.
        /// </summary>
        public static void InitSmevSettingsFromSystemSettings(IAppEnvironment appEnvironment)
        {
            //SmuSettings
            InitSettingsFromSystemSettings<SmuSettings, SmuConfigurationSection>(
                SmuSettings.Created,
                section =>
                {
                    SmuSettings.SetAppEnvironment(appEnvironment);
                    return SmuSettings.Create(section);
                });

            //SmevSettings
            InitSettingsFromSystemSettings<SmevSettings, SmevConfigurationSection>(
                SmevSettings.Created,
                section =>
                {
                    SmevSettings.SetAppEnvironment(appEnvironment);
                    return SmevSettings.Create(section);
                });
        }

        private static void InitSettingsFromSystemSettings<TCustomSettings, TConfigurationSection>(
            TCustomSettings settings,
            Func<TConfigurationSection, TCustomSettings> createSettings)
            where TCustomSettings : CustomSettings<TCustomSettings, TConfigurationSection>, new()
            where TConfigurationSection : PlatformConfigSection, new()
        {
            // Returns early when settings already exist or system settings are absent, so repeat
            // calls do nothing.
            if (settings != null || SystemSettings.Instance == null)
                return;

            // Both casts throw InvalidCastException if the sections are not
            // CollectionConfigSection.
            var settingsArray = ((CollectionConfigSection)SystemSettings.Instance.ConfigurationSection).GetSettingsArray();
            var section = new TConfigurationSection();
            ((CollectionConfigSection)section).SetSettingsArray(settingsArray);

            createSettings(section);
        }
    }
}
