/*
 * Base for settings classes whose values come from the section named SystemSettings. A section
 * handed in is wrapped in a proxy, and without one no proxy results, because loading yields null.
 * It also carries a static change notification that callers raise by parameter name and value.
 */
using Allabex.Core.Configuration;
using System;

namespace Allabex.SMEV.Common.Configuration
{
    public class CustomSystemSettings<TCustomSystemSettings, TPlatformConfigurationSection> : CustomSettings<TCustomSystemSettings, TPlatformConfigurationSection>
        where TCustomSystemSettings : CustomSettings<TCustomSystemSettings, TPlatformConfigurationSection>, new()
        where TPlatformConfigurationSection : PlatformConfigSection, new()
    {
        public const string SYSTEM_SECTION_NAME = @"SystemSettings";

        protected override string SectionName
        {
            get
            {
                return SYSTEM_SECTION_NAME;
            }
        }

        /// <summary>
        /// Being static in a generic class, each closed type, such as the one SmuSettings derives
        /// from, has its own event and its own subscribers.
        /// </summary>
        public static event EventHandler<ConfigurationChangedEventArgs> ConfigurationChanged;

        public static void FireConfigurationChanged(string parameterName, object parameterValue)
        {
            // Raised with a null sender; with no subscribers the call does nothing.
            ConfigurationChanged?.Invoke(null, new ConfigurationChangedEventArgs(parameterName, parameterValue));
        }

        protected override ConfigurationSectionProxy<TPlatformConfigurationSection> LoadSection()
        {
            return null;
        }

        protected override ConfigurationSectionProxy<TPlatformConfigurationSection> CreateSectionProxyInternal(TPlatformConfigurationSection configurationSection)
        {
            // A null section falls through to LoadSection, which here returns null, so no proxy is
            // built.
            return configurationSection != null ?
                new ConfigurationSectionProxy<TPlatformConfigurationSection>(configurationSection) :
                LoadSection();
        }
        protected override void RefreshSectionInternal()
        { }
    }
}
