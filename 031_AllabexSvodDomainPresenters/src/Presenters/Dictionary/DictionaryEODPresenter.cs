/*
 * Presenter for the EOD dictionary view that, on the view's export event, takes the items checked
 * in the view and opens an export presenter for them in a background frame. Its handlers are
 * attached after the base class subscriptions and detached before the base unsubscription, so the
 * base wiring encloses them.
 */
using System.Collections.Generic;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.Views.UI.Abstract.DataGridUL;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.CommonInterfaces;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Core.DomainObjects.QueryParameters;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
	public class DictionaryEODPresenter : BaseSvodSimplePresenter<IDictionaryEODView, DictionaryEODModel>
	{

		#region Initialization

		// Подписка на события View
		public override void SubscribeToViewEvents()
		{
			// Base wiring runs first, and UnsubscribeFromViewEvents reverses the order, so these
			// handlers never outlive the base subscriptions.
			base.SubscribeToViewEvents();
			View.Export += View_Export;
			View.Import += View_Import;
		}

		// Отписка от событий View
		public override void UnsubscribeFromViewEvents()
		{
			View.Export -= View_Export;
			View.Import -= View_Import;
			base.UnsubscribeFromViewEvents();
		}

		#endregion

		#region View event handlers

		// 
		// Импорт словаря
		// 
		private void View_Import(IBaseImportView sender, BaseSvodImportEventArgs args)
		{
		}
		
		//  
		// Экспорт выбранного элемента
		//
		private void View_Export(IBaseExportView sender, BaseSvodExportEventArgs args)
		{
			var links = args.CheckedItems;

			// The checked links reach the export presenter only through its identifier, and
			// FrameType.BkgFrame makes it open in a background frame.
			var presenter = this.ResolveSimplePresenter<DictionaryEODExportPresenter>(
				new DictionaryEODExportIdentifier
				{
					Links = links
				}, new FrameContext(FrameType.BkgFrame));
			// Nothing further is done with the presenter here; the export carries on inside
			// DictionaryEODExportPresenter.
			presenter.BeginOpen();
		}
		 
		#endregion

	}
}
