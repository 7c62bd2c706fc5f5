/*
 * Declares two presenters for scheduled server job settings that share the send-protocol settings
 * view and differ only in the settings type given to the generic task settings base.
 */
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Presenters.TaskScheduler;
using Allabex.Svod.Utils.Settings.EOD;
using Allabex.Svod.Views.UI.EOD;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
	public class ExtendedServerJobSettingsWithPeriodsPresenter : TaskSettingsPresenter<ExtendedServerJobSettings, ISendProtocolSettingsView>
	{
		public ExtendedServerJobSettingsWithPeriodsPresenter(BasePresenterDeps<ISendProtocolSettingsView> deps) : base(deps)
		{
		}
	}

	/// <summary>
	/// Like the periods variant, it adds nothing to the base and only swaps the edited settings
	/// type.
	/// </summary>
	public class ExtendedServerJobSettingsWithFormsPresenter : TaskSettingsPresenter<ExtendedServerJobSettingsWithForms, ISendProtocolSettingsView>
	{
		public ExtendedServerJobSettingsWithFormsPresenter(BasePresenterDeps<ISendProtocolSettingsView> deps) : base(deps)
		{
		}
	}
}
