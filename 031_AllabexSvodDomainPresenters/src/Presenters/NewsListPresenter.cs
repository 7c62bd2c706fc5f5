/*
 * Presenter for the news list that turns the view's create, edit and copy events into opening
 * NewsEditPresenter. Each handler builds a NewsEditIdentifier that differs only in the link and
 * the CopyOutcome flag. Handlers are attached after and detached before the base class
 * subscriptions. Refreshing the list after a save happens in NewsEditPresenter.OnSaved, not here.
 */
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
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.Utils.Constants;

namespace Allabex.Svod.DomainPresenters.Presenters
{
	public class NewsListPresenter : BaseSvodSimplePresenter<INewsListView, NewsListModel>
	{

		#region Initialization

		// Подписка на события View
		public override void SubscribeToViewEvents()
		{
			base.SubscribeToViewEvents();

			View.CreateNewsItem += View_CreateNewsItem;
			View.EditNewsItem += View_EditNewsItem;
			View.CopyNewsItem += View_CopyNewsItem;
		}

		// Отписка от событий View
		public override void UnsubscribeFromViewEvents()
		{
			View.CreateNewsItem -= View_CreateNewsItem;
			View.EditNewsItem -= View_EditNewsItem;
			View.CopyNewsItem -= View_CopyNewsItem;

			base.UnsubscribeFromViewEvents();
		}

		#endregion

		#region View event handlers

		// 
		// Создание новости
		//
		private void View_CreateNewsItem(INewsListView sender, CreateNewsItemEventArgs args)
		{
			// A new item takes its link from SvodConstants.GetFakeLink instead of from the event
			// arguments, which this handler does not read.
			var presenter = this.ResolveSimplePresenter<NewsEditPresenter>(
				new NewsEditIdentifier()
				{
					NewsLink = SvodConstants.GetFakeLink(),
					CopyOutcome = false
				});

			// This handler does not refresh the list itself; NewsEditPresenter reloads it after a
			// successful save.
			presenter.BeginOpen();
		}

		//
		// Правка выбранной новости
		//
		private void View_EditNewsItem(INewsListView sender, EditNewsItemEventArgs args)
		{
			// Editing and copying pass the same selected link; only CopyOutcome differs, false
			// here and true in View_CopyNewsItem.
			var presenter = this.ResolveSimplePresenter<NewsEditPresenter>(
				new NewsEditIdentifier()
				{
					NewsLink = args.NewsLink,
					CopyOutcome = false
				});

			presenter.BeginOpen();
		}

		//
		// Копирование выбранной новости
		//
		private void View_CopyNewsItem(INewsListView sender, CopyNewsItemEventArgs args)
		{
			// CopyOutcome true is the only difference from View_EditNewsItem.
			var presenter = this.ResolveSimplePresenter<NewsEditPresenter>(
				new NewsEditIdentifier()
				{
					NewsLink = args.NewsLink,
					CopyOutcome = true
				});

			presenter.BeginOpen();
		}

		#endregion

	}
}
