/*
 * A variant of CustomSystemSettings for updatable settings types that changes only how the section
 * proxy is built, depending on the running add-in.
 */
using Allabex.Core;
using Allabex.Core.Configuration;
using System;

namespace Allabex.SMEV.Common.Configuration
{
    public abstract class SmevCustomSystemSettings<TCustomSystemSettings, TPlatformConfigurationSection>
        : CustomSystemSettings<TCustomSystemSettings, TPlatformConfigurationSection>
        where TCustomSystemSettings : CustomUpdatableSettings<TCustomSystemSettings, TPlatformConfigurationSection>, new()
        where TPlatformConfigurationSection : PlatformConfigSection, new()
    {
        protected override ConfigurationSectionProxy<TPlatformConfigurationSection> CreateSectionProxyInternal(TPlatformConfigurationSection configurationSection)
        {
            // Outside the SMEV add-in, when a context exists, the given section is always wrapped,
            // even if null. With no context, or inside SMEV, the base rule applies and a null
            // section gives no proxy.
            if (ApplicationContext.Current != null && !"SMEV".Equals(ApplicationContext.Current.AddinId, StringComparison.OrdinalIgnoreCase))
            {
                return new ConfigurationSectionProxy<TPlatformConfigurationSection>(configurationSection);
            }
            return base.CreateSectionProxyInternal(configurationSection);
        }
    }
}
