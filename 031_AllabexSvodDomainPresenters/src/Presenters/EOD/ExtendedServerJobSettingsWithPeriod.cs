/*
 * Supplies SendProtocolSettingsPresenter with SendProtocolSettings, constructed with the argument
 * true whenever none has been set.
 */
using Allabex.Core.DomainControllers.Tasks;
using Allabex.Core.Tasks;
using Allabex.Svod.Utils.Settings.EOD;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
    public class ExtendedServerJobSettingsWithPeriod : CustomTaskPresentable<SendProtocolSettingsPresenter>
    {
        private SendProtocolSettings m_settings;

        public override ICustomTaskSettings Settings
        {
            get => m_settings ?? (m_settings = new SendProtocolSettings(true));
            // A value that is not a SendProtocolSettings stores null, so the getter then rebuilds
            // the default.
            set => m_settings = value as SendProtocolSettings;
        }
    }
}
