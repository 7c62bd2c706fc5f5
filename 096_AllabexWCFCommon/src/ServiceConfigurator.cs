using Allabex.WCF.Common.Configuration;

namespace Allabex.WCF.Common
{
    /// <summary>
    /// The settings section of the hosted service, which its configuration form edits.
    /// </summary>
    public static class ServiceConfigurator
    {
        public static ConfigurationSettingsBase Settings { get; set; }
    }
}
