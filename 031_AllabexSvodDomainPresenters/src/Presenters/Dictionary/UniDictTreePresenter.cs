/*
 * Presenter for the universal dictionary tree, routing view events either to other presenters or
 * to background work on the shared model. Opening a dictionary goes through three static
 * OpenDictionary overloads that end in UniDictItemPresenter2, while import and export open their
 * own presenters in background frames. Archiving runs a background loop that deletes and saves
 * each checked link separately and gathers error reports into one protocol table shown when the
 * work ends. Cache clearing calls LoadDataModel.RaDictionCacheClear in the background, with its
 * last argument separating the plain and full variants.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.DomainObjects.SaveResults;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.DomainPresenters.Presenters;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary._86N;
using Allabex.Core.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
	// Презентер списка универсального справочника
	public class UniDictTreePresenter : BaseSvodSimplePresenter<IUniDictTreeView, UniDictTreeModel>
	{

		// Подписка на события View
		public override void SubscribeToViewEvents()
		{
			// Base wiring runs first, and UnsubscribeFromViewEvents detaches in reverse, removing
			// these handlers before the base ones.
			base.SubscribeToViewEvents();
			View.Export += View_Export;
			View.Import += View_Import;
			View.OpenDictionary += View_OpenDictionary;
			View.DeleteUniDict += View_DeleteUniDict;
			View.ClearCache += View_ClearCache;
			View.ClearCacheFull += View_ClearCacheFull;
			View.ImportOgs += View_ImportOgs;
		}

		// Отписка от событий View
		public override void UnsubscribeFromViewEvents()
		{
			View.Export -= View_Export;
			View.Import -= View_Import;
			View.OpenDictionary -= View_OpenDictionary;
			View.DeleteUniDict -= View_DeleteUniDict;
			View.ClearCache -= View_ClearCache;
			View.ClearCacheFull -= View_ClearCacheFull;
			View.ImportOgs -= View_ImportOgs;
			base.UnsubscribeFromViewEvents();
		}

		public override void OnClosed()
		{
			// Model resources are released before the base closing logic runs.
			SimpleModel.ClearResources();
			base.OnClosed();
		}

		/// <summary>
		/// Builds an identifier, an MDI frame context and a view state from single arguments; a
		/// null or empty name falls back to the default caption "Справочник".
		/// </summary>
		public static void OpenDictionary(DataSource dataSource, int dictionLink, int? selfLink, int? order, string dictionName, int? copyLink, UniDictIdentifierOpenMode mode)
		{
			var identifier = new UniDictItemIdentifier()
			{
				Link = dictionLink,
				SelfLink = selfLink,
				CopyLink = copyLink,
				Mode = mode
			};

			var context = new FrameContext(FrameType.MdiFrame)
			{
				FrameInfo = new FrameInfo()
				{
					Text = string.IsNullOrEmpty(dictionName) ? "Справочник" : dictionName
				}
			};

			// selfLink is stored both in the identifier and in the view state, while order travels
			// only in the view state.
			var state = new UniDictItemViewState()
			{
				SelfLink = selfLink,
				Order = order
			};
			OpenDictionary(dataSource, context, identifier, state);
		}

		/// <summary>
		/// Read-only shortcut that passes null for both the frame context and the view state,
		/// unlike the first overload, which always builds both.
		/// </summary>
		public static void OpenDictionary(DataSource dataSource, int dictionLink)
		{
			var identifier = new UniDictItemIdentifier()
			{
				Link = dictionLink,
				Mode = UniDictIdentifierOpenMode.ReadOnly
			};

			OpenDictionary(dataSource, null, identifier, null);
		}

		public static void OpenDictionary(DataSource dataSource, FrameContext context, UniDictItemIdentifier identifier, UniDictItemViewState viewState)
		{
			// Every OpenDictionary overload ends here; the view state goes to BeginOpen, not to
			// the resolver.
			var presenter = DomainProvider.ResolvePresenter<UniDictItemPresenter2>(dataSource, identifier, context);

			presenter.BeginOpen(viewState);
		}

		//  
		// Открытие справочника
		//
		private void View_OpenDictionary(IUniDictTreeView sender, OpenUniDictDictionaryEventArgs args)
		{
			var dictionLink = args.DictionLink;
			var shortName = args.ShortName;
			var selfLink = args.SelfLink;

			// The event arguments map one to one onto the first overload, with ShortName becoming
			// the window caption.
			OpenDictionary(DataSource, dictionLink, selfLink, args.Order, shortName, args.CopyLink, args.OpenMode);
		}

		//  
		// Импорт выбранного справочника
		//
		private void View_Import(IBaseImportView sender, BaseSvodImportEventArgs args)
		{
			// Import uses nothing from the event arguments and opens in a background frame.
			var presenter = DomainProvider.ResolvePresenter<UniDictImportPresenter>(DataSource, new FrameContext(FrameType.BkgFrame));
			presenter.BeginOpen();
		}

		// 
		// Экспорт выбранного справочника
		//
		private void View_Export(IBaseExportView sender, BaseSvodExportEventArgs args)
		{
			var links = args.CheckedItems;

			var presenter = DomainProvider.ResolvePresenter<UniDictExportPresenter>(DataSource,
				new UniDictExportIdentifier() { Links = links }, new FrameContext(FrameType.BkgFrame));

			presenter.BeginOpen();
		}

		// 
		//  Поместить справочник в архив
		//
		private void View_DeleteUniDict(IUniDictTreeView sender, DeleteUniDictEventArgs args)
		{
			// protocol and reload are captured by the worker delegate and read afterwards by the
			// completion, termination and failure callbacks.
			DataTable protocol = null;
			var reload = false;

			var bgHandler = new BackgroundHandlerInViewContextBuilder(delegate(IBackgroundHandler s, out object res, object[] param)
			{
				res = null;

				// Progress is reported before each link with integer division, so four links show
				// 0, 25, 50 and 75 percent and never 100.
				for (var i = 0; i < args.Links.Count; i++)
				{
					// перезагрузка данных только в случаи успешного удаления
					ModelUtils.ShowBgState(s, 0, "Обработано " + i * 100 / args.Links.Count + "%...");
					var curLink = args.Links[i];
					// The item and its diction are both marked deleted and saved in one Save per
					// link, so a failure does not undo links already saved.
					SimpleModel.DeleteItem(curLink);
					SimpleModel.DeleteDiction(curLink);
					var res1 = (SvodSaveResult)SimpleModel.Save();

					// ErrorID 0 means success: the outcome table's changes are accepted and a
					// reload is flagged.
					if (res1.ErrorID == 0)
					{
						SimpleModel.Outcome.Data.AcceptChanges();
						reload = true;
						continue;
					}

					// On failure the table's pending changes are rolled back and DeletedDictions
					// is reset before the next link is handled.
					SimpleModel.Outcome.Data.RejectChanges();
					SimpleModel.DeletedDictions = null;
					if (res1.ReportOutputTable == null)
						continue;

					// The first report is copied into a new table, and later reports are merged
					// into that copy rather than into a save result's own table.
					if (protocol == null)
						protocol = res1.ReportOutputTable.Copy();
					else
						protocol.Merge(res1.ReportOutputTable);
				}

				// The worker returns true even when some links failed; failures surface only
				// through protocol.
				return true;
			});

			// Every outcome hands the protocol to the view, but only completion with at least one
			// successful link triggers a reload.
			bgHandler.OnCompleted(delegate(object s2, CompleteState e2)
			{
				View.OnOutcomeSaved(GetSaveResult(protocol));
				if (reload)
				{ // перезагрузка только в случаи успешного удаления
					BeginReload();
				}
			}).OnTerminate(delegate(Guid s4)
			{
				View.OnOutcomeSaved(GetSaveResult(protocol));
				return false;
			}).OnFailed(delegate(object s3, Exception e3)
			{
				ErrorHelper.ShowAndLogError(e3.Message, e3);
				View.OnOutcomeSaved(GetSaveResult(protocol));
			}).OnProgress(OnProgress);

			BeginBackgroundCommand("Удаление справочников...", bgHandler);
		}

		/// <summary>
		/// A null or empty protocol gives a default SvodSaveResult; otherwise the result carries
		/// ErrorID -1 and the merged protocol table.
		/// </summary>
		private SvodSaveResult GetSaveResult(DataTable protocol)
		{
			return (protocol == null || protocol.Rows.Count == 0)
					? new SvodSaveResult()
					: new SvodSaveResult()
					{
						ErrorID = -1,
						ReportOutputTable = protocol
					};
		}

		// Очистить кэш с сервера
		private void View_ClearCache(IUniDictTreeView sender, ViewEventArgs args)
		{
			BeginBackgroundCommand("Очистка кэша универсального справочника на сервере...",
				new BackgroundHandlerInViewContextBuilder(delegate(IBackgroundHandler s, out object res, object[] param)
				{
					res = null;
					// Differs from View_ClearCacheFull only in passing false as the last argument.
					LoadDataModel.RaDictionCacheClear(DataSource, null, false);
					return true;
				}).OnFailed(delegate(object s, Exception e)
				{
					ErrorHelper.ShowAndLogError(e.Message, e);
				}).OnTerminate(delegate(Guid s)
				{
					return false;
				}).OnProgress(OnProgress));
		}

		private void View_ClearCacheFull(IUniDictTreeView sender, ViewEventArgs args)
		{

			BeginBackgroundCommand("Полная очистка кэша универсального справочника на сервере...",
				new BackgroundHandlerInViewContextBuilder(delegate(IBackgroundHandler s, out object res, object[] param)
					{
						res = null;
						LoadDataModel.RaDictionCacheClear(DataSource, null, true);
						return true;
					}).OnFailed(delegate(object s, Exception e)
					{
						ErrorHelper.ShowAndLogError(e.Message, e);
					}).OnTerminate(delegate(Guid s)
					{
						return false;
					}).OnProgress(OnProgress));
		}

		//
		// Импорт оперативных справочников ОГС
		//
		private void View_ImportOgs(IUniDictTreeView sender, ViewEventArgs args)
		{
			// Resolved without an identifier or frame context, unlike the import and export
			// presenters.
			var presenter = this.ResolveSimplePresenter<OGSDictionaryImportPresenter>();
			presenter.BeginOpen();
		}
	}
}
