/*
 * Runs the data conversion wizard, and its only added behaviour is moving to the expert-mode
 * screen.
 */
using Allabex.Svod.Views.UI.DataConvert;
using Allabex.Svod.DomainObjects.ModelIdentifiers.DataConvert;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Svod.Utils.Constants;
using Allabex.Core.DomainObjects;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.DataConvert
{
	public class SvodDataConvertWizardPresenter : BaseSvodDataConvertPresenter<ISvodDataConvertWizardView>
	{
		public override void SubscribeToViewEvents()
		{
			base.SubscribeToViewEvents();
			View.GoToExpertMode += new ViewEventHandler<ISvodDataConvertWizardView, OpenConvertExpertModeEventArgs>(View_GoToExpertMode);
		}

		public override void UnsubscribeFromViewEvents()
		{
			// Removing a new delegate still detaches the handler, because delegates with the same
			// target and method compare equal.
			View.GoToExpertMode -= new ViewEventHandler<ISvodDataConvertWizardView, OpenConvertExpertModeEventArgs>(View_GoToExpertMode);
			base.UnsubscribeFromViewEvents();
		}

		void View_GoToExpertMode(ISvodDataConvertWizardView sender, OpenConvertExpertModeEventArgs args)
		{
			SvodDataConvertIdentifier expertModeIdentifier = new SvodDataConvertIdentifier() { Mode = DataConvertMode.ExpertMode };
			// The wizard's view state is passed to the expert presenter before the wizard view
			// closes, so the expert screen opens with that state.
			DomainProvider.ResolvePresenter<SvodDataConvertPresenter>(DataSource, expertModeIdentifier).BeginOpen(args.ViewState);
			View.CloseView();
		}
	}
}
