/*
 * Loads dictionary cache data for a dictionary cache view and refreshes the view afterwards. The
 * presenter hooks the view's LoadCacheData event. The handler runs the model's LoadData as a
 * background command, using the link and date from the event arguments. When that finishes it
 * turns the view's filter on, and if it fails it shows and logs the error. After a save, the base
 * handling runs first and then the view is reloaded.
 */
using System;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.DomainObjects;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Svod.DomainModels.Data;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
    [KnownViewType(typeof(IDictionaryCacheView))]
    [KnownModelType(typeof(DictionaryCacheModel))]
    public class DictionryCachePresenter
        : BaseSvodSimplePresenter<IDictionaryCacheView, DictionaryCacheModel>
    {

        public DictionryCachePresenter(DictionaryCacheModel model)
            : base(model)
        {
        }

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.LoadCacheData += View_LoadCacheData;
        }

        public override void UnsubscribeFromViewEvents()
        {
            // Removed before the base teardown, which mirrors SubscribeToViewEvents, where this
            // handler is added after the base hooks.
            View.LoadCacheData -= View_LoadCacheData;

            base.UnsubscribeFromViewEvents();
        }

        private void View_LoadCacheData(IDictionaryCacheView sender, LoadCacheDataEventArgs args)
        {
            // Set only after LoadData returns without throwing, so SetFilter runs only for a load
            // that completed.
            bool loaded = false;
            BeginBackgroundCommand("Загрузка справочника...",
                new BackgroundHandlerInViewContextBuilder(delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
                {
                    result = null;

                    SimpleModel.LoadData(args.LinkCache, args.Date);
                    loaded = true;

                    return true;
                }).OnCompleted(delegate(object sender2, CompleteState e2)
                {
                    if (loaded)
                        View.SetFilter(true);
                }).OnFailed(delegate(object sender2, Exception e2)
                {
                    Allabex.Core.Utils.ErrorHelper.ShowAndLogError(e2.Message, e2);
                }));
        }

        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            base.OnSaved(sender, args);
            // Reload follows the base save handling, so the view shows the data as saved.
            View.Reload();
        }
    }
}
