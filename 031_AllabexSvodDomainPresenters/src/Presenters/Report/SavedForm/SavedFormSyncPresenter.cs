/*
 * Settings presenter for saved-form synchronisation; all behaviour comes from
 * TaskSettingsPresenter, and the constructor only forwards the view dependencies to it.
 */
using Allabex.Core.DomainControllers.Presenters.TaskScheduler;
using Allabex.Svod.Utils.Settings.Report.SavedForm;
using Allabex.Svod.Views.UI.Report.SavedForm;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm
{
	public class SavedFormSyncPresenter : TaskSettingsPresenter<SavedFormSyncSettings, ISavedFormSyncView>
	{
		public SavedFormSyncPresenter(Core.DomainControllers.Abstract.Presenters.BasePresenterDeps<ISavedFormSyncView> deps) : base(deps)
		{
		}
	}
}
