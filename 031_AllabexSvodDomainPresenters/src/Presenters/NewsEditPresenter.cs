/*
 * Presenter for editing a news item that, after a successful save, reloads the news list presenter
 * so the list shows the change. The base OnSaved runs first, and the reload is requested only when
 * the save result's ErrorID is zero and the list presenter's view has a view context.
 */
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels;
using Allabex.Svod.Views.UI;
using Allabex.Core.Multithreading;
using Allabex.Svod.Views.Events;
using Allabex.Svod.DomainObjects.SaveResults;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.Utils;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.DomainModels.Documents;
using Allabex.Svod.Views.ViewStates.Document;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainPresenters.ReferenceHandlers;
using Allabex.Core.DomainObjects;
using Allabex.Core.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters
{
	public class NewsEditPresenter : BaseSvodSimplePresenter<INewsEditView, NewsEditModel>
	{

		/// <summary>
		/// Обновление после сохранения
		/// </summary>
		public override void OnSaved(object sender, SaveCompleteEventArgs args)
		{
			base.OnSaved(sender, args);

			// The save result is cast to SvodSaveResult to read ErrorID.
			var saveResult = (SvodSaveResult)args.SaveResult;

			// только при успешном сохранении
			if (saveResult.ErrorID == 0)
			{
				var presenter = this.ResolveSimplePresenter<NewsListPresenter>();

				if (presenter.View.ViewContext != null)
				{
					// The reload also asks that the list window be restored to normal size; the
					// remaining three arguments are passed as null.
					presenter.BeginReload(new ViewContext.OverrideProperties() // перезагружаем список
					{
						ViewShowMode = ViewShowMode.RestoreToNormal
					}, null, null, null);
				}
			}
		}

	}
}
