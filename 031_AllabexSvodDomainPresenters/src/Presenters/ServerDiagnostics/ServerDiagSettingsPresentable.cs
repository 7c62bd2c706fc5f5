/*
 * Task presentable for the server diagnostics settings presenter, holding the settings object the
 * task reads and replaces.
 */
using Allabex.Core.DomainControllers.Tasks;
using Allabex.Core.Tasks;
using Allabex.Svod.Utils.Settings;

namespace Allabex.Svod.DomainPresenters.Presenters.ServerDiagnostics
{
    public class ServerDiagSettingsPresentable : CustomTaskPresentable<ServerDiagSettingsPresenter>
    {
        private ServerDiagSettings m_settings;

        public override ICustomTaskSettings Settings
        {
            // The settings are created on first read, and again after null is assigned, so a read
            // never returns null.
            get { return (m_settings = m_settings ?? new ServerDiagSettings()); }
            set { m_settings = (ServerDiagSettings)value; }
        }
    }
}
