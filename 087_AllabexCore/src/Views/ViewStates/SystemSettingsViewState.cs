using Allabex.Core.Configuration;

namespace Allabex.Core.Views.ViewStates
{
    /// <summary>
    /// State of a settings view: the configuration section it edits.
    /// </summary>
    public class SystemSettingsViewState : IViewState
    {
        public SystemSettingsViewState()
        {
        }

        public SystemSettingsViewState(PlatformConfigSection platformConfigSection)
        {
            PlatformConfigSection = platformConfigSection;
        }

        public PlatformConfigSection PlatformConfigSection { get; set; }
    }
}
