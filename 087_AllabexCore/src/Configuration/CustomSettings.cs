namespace Allabex.Core.Configuration
{
    /// <summary>
    /// Short way to the platform settings: the same section as
    /// CustomSettings&lt;SystemSettings, PlatformConfigSection&gt;.Config.
    /// </summary>
    public static class CustomSettings
    {
        public static PlatformConfigSection Config => CustomSettings<SystemSettings, PlatformConfigSection>.Config;

        /// <summary>The platform settings object: CustomSettings&lt;SystemSettings, PlatformConfigSection&gt;.Instance.</summary>
        public static SystemSettings Instance => CustomSettings<SystemSettings, PlatformConfigSection>.Instance;
    }
}
