/*
 * Binds SavedFormSyncPresenter to SavedFormSyncSettings, which are created with defaults on the
 * first read of Settings.
 */
using Allabex.Core.DomainControllers.Tasks;
using Allabex.Core.Tasks;
using Allabex.Svod.Utils.Settings.Report.SavedForm;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm
{
    public class SavedFormSyncPresentable : CustomTaskPresentable<SavedFormSyncPresenter>
    {
        private SavedFormSyncSettings m_settings;

        public override ICustomTaskSettings Settings
        {
            get { return m_settings ?? (m_settings = new SavedFormSyncSettings()); }
            // Values of other settings types are stored as null, which the getter replaces with
            // new defaults.
            set { m_settings = value as SavedFormSyncSettings; }
        }
    }
}
