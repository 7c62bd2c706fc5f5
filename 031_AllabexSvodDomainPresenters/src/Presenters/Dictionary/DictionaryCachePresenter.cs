/*
 * Loads dictionary cache data when the view asks for it, and refreshes the view after a save. The
 * view's LoadCacheData event starts a background command that calls SimpleModel.LoadData with the
 * link and date from the event arguments. The view's filter is switched on only once that command
 * completes; a failure is shown and logged instead. The handler is attached after the base
 * subscriptions and detached before them.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Models;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Core.Views.Events;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
    [KnownModelType(typeof(DictionaryCacheModel))]
    [KnownViewType(typeof(IDictionaryCacheView))]
    public class DictionaryCachePresenter : BaseSvodSimplePresenter<IDictionaryCacheView, DictionaryCacheModel>
    {
        #region Жизненный цикл презентера

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.LoadCacheData += View_LoadCacheData;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.LoadCacheData -= View_LoadCacheData;
            base.UnsubscribeFromViewEvents();
        }

        #endregion

        #region События View

        private void View_LoadCacheData(IDictionaryCacheView sender, LoadCacheDataEventArgs args)
        {
            // Setting the filter in OnCompleted, not inside the handler, makes it run only after
            // LoadData has returned. The handler itself returns no result.
            this.BeginBackgroundCommand(
                "Загрузка справочника...",
                new BackgroundHandlerInViewContextBuilder(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        result = null;
                        SimpleModel.LoadData(args.LinkCache, args.Date);
                        return true;
                    }
                )
                .OnCompleted((object sender2, CompleteState e2) => { View.SetFilter(true); })
                .OnFailed((object sender2, Exception e2) => { ErrorHelper.ShowAndLogError(e2.Message, e2); })
            );
        }

        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            base.OnSaved(sender, args);
            // Reload runs after the base save handling, so the view is refreshed on top of the
            // saved state.
            View.Reload();
        }

        #endregion
    }
}
