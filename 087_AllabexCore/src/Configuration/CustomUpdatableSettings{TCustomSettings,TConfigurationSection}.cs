namespace Allabex.Core.Configuration
{
    /// <summary>
    /// Settings whose section can be refreshed from its source while the application runs.
    /// </summary>
    public abstract class CustomUpdatableSettings<TCustomSettings, TConfigurationSection> : CustomSettings<TCustomSettings, TConfigurationSection>
        where TCustomSettings : CustomSettings<TCustomSettings, TConfigurationSection>, new()
        where TConfigurationSection : class, new()
    {
    }
}
