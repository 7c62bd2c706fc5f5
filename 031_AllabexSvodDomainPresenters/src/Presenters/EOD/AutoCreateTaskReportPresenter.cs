/*
 * Settings presenter for automatic task-report creation; all behaviour comes from
 * TaskSettingsPresenter, and the constructor only forwards the view dependencies to it.
 */
using Allabex.Core.DomainControllers.Presenters.TaskScheduler;
using Allabex.Svod.Utils.Settings.EOD;
using Allabex.Svod.Views.UI.EOD;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
	public class AutoCreateTaskReportPresenter : TaskSettingsPresenter<AutoCreateTaskReportSettings, IAutoCreateTaskReportView>
	{
		public AutoCreateTaskReportPresenter(Core.DomainControllers.Abstract.Presenters.BasePresenterDeps<IAutoCreateTaskReportView> deps) : base(deps)
		{
		}
	}
}
