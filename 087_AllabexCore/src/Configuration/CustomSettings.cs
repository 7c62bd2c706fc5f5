namespace Allabex.Core.Configuration
{
    /// <summary>
    /// Short way to the platform settings: the same section as
    /// CustomSettings&lt;SystemSettings, PlatformConfigSection&gt;.Config.
    /// </summary>
    public static class CustomSettings
    {
        public static PlatformConfigSection Config => CustomSettings<SystemSettings, PlatformConfigSection>.Config;
    }
}
