/*
 * Dictionary presenter that opens a separate export presenter for the checked items and manages a
 * save-button handler on the model's tree. The handler is attached after open and after reload,
 * and detached before reload and on close, so each attach is matched by a detach before the next
 * attach or when the view closes.
 */
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Svod.DomainObjects.Utils;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
	public class DictionaryEODPresenter : BaseDictionaryPresenterTemplate<IDictionaryEODView, DictionaryEODModel>
	{
		public override void OnExport(Views.UI.Abstract.BaseSvodExportEventArgs args)
		{
			var identifier = new DomainObjects.ModelIdentifiers.Dictionary.DictionaryEODExportIdentifier
			{
				Links = args.CheckedItems
			};

			// The identifier carries the checked links, and the export presenter is opened in its
			// own user-control frame.
			this.ResolveSimplePresenter<EOD.DictionaryEODExportPresenter>(identifier, new FrameContext(Core.Views.Abstract.Frame.FrameType.UserControl)).BeginOpen();
		}

		public override void OnOpened(Core.Views.ViewStates.IViewState viewState)
		{
			base.OnOpened(viewState);
			BaseSvodPresenterUtils.AddSaveButtonHandler(View, this.SimpleModel.Tree);
		}

		public override void OnReloaded(object sender, Core.DomainControllers.Abstract.Events.CompleteEventArgs.ReloadCompleteEventArgs args)
		{
			base.OnReloaded(sender, args);
			BaseSvodPresenterUtils.AddSaveButtonHandler(View, this.SimpleModel.Tree);
		}

		public override bool OnReloading()
		{
			// Detaching happens before the base reload runs, so it targets the tree the handler
			// was attached to; OnReloaded attaches it again afterwards.
			BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.Tree);
			return base.OnReloading();
		}

		public override void OnClosing()
		{
			// The handler is detached before base closing runs.
			BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, this.SimpleModel.Tree);
			base.OnClosing();
		}
	}
}
