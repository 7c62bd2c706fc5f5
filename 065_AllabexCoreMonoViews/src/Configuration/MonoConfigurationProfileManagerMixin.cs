/*
 * Extension methods that apply a configuration profile to the main configuration and then, when
 * that profile exists, load the same settings into an application-update component. ApplyProfile
 * runs these two steps in that order.
 */
using Allabex.Core.Configuration;
using Allabex.Core.MonoViews.Utils;
using Allabex.ApplicationUpdate.Mono;

namespace Allabex.Core.MonoViews.Configuration
{
    public static class MonoConfigurationProfileManagerMixin
    {
        public static void ApplyProfile(this IConfigurationProfileManager<PlatformConfigSection> configurationProfileManager,
                                        string profileKey, PlatformConfigSection settings,
                                        Allabex.ApplicationUpdate.Mono.Components.AppUpdate.AppUpdate appUpdate)
        {
            configurationProfileManager.ApplyProfileToMainConfiguration(profileKey, settings);
            ApplyProfileToUpdateConfiguration(configurationProfileManager, profileKey,
                                              settings, appUpdate);
        }

        public static void ApplyProfileToUpdateConfiguration(this IConfigurationProfileManager<PlatformConfigSection> configurationProfileManager,
                                                             string profileKey, PlatformConfigSection settings,
                                                     Allabex.ApplicationUpdate.Mono.Components.AppUpdate.AppUpdate appUpdate)
        {
            // The update component receives the settings only when profileKey is a key in
            // Profiles. For an unknown key this call does nothing, even though settings were
            // passed in.
            if (configurationProfileManager.Profiles.ContainsKey(profileKey))
            {
                appUpdate.LoadConfigurationFrom(settings);
            }
        }
    }
}
