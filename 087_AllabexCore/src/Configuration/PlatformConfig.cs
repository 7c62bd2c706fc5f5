namespace Allabex.Core.Configuration
{
    /// <summary>
    /// The platform's configuration section (CustomSettings&lt;SystemSettings, PlatformConfigSection&gt;.Config).
    /// </summary>
    public static class PlatformConfig
    {
        public static PlatformConfigSection Config => CustomSettings<SystemSettings, PlatformConfigSection>.Config;
    }
}
