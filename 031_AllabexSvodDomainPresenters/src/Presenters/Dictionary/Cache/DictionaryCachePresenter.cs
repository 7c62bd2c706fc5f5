/*
 * Presenter for the cache dictionary view. It listens for the view's load request and runs the
 * model load as a background command, using the link and date carried by the request. When the
 * load completes, the view's filter is turned on; if it fails, the error is saved and shown. After
 * a save, the base handling runs and then the whole view is reloaded.
 */
using System.Collections.Generic;
using Allabex.Core.DomainControllers.Abstract.Events;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Dictionary.Cache;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.Views.UI.Dictionary.Cache;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Cache
{
    [KnownModelType(typeof(DictionaryCacheModel))]
    [KnownViewType(typeof(IDictionaryCacheView))]
    public class DictionaryCachePresenter : BaseSvodSimplePresenter<IDictionaryCacheView, DictionaryCacheModel>
    {
        /// <summary>
        /// Must stay paired with UnsubscribeFromViewEvents, so the handler is attached once per
        /// subscription and not left attached after teardown.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.LoadCacheData += new Core.Views.Events.ViewEventHandler<IDictionaryCacheView, LoadCacheDataEventArgs>(View_LoadCacheData);
        }

        public override void UnsubscribeFromViewEvents()
        {
            // A fresh delegate still removes the one added in SubscribeToViewEvents, because
            // delegates compare equal by target and method.
            View.LoadCacheData -= new Core.Views.Events.ViewEventHandler<IDictionaryCacheView, LoadCacheDataEventArgs>(View_LoadCacheData);

            base.UnsubscribeFromViewEvents();
        }

        void View_LoadCacheData(IDictionaryCacheView sender, LoadCacheDataEventArgs args)
        {

            // The model load runs inside the background command, and the view is only touched in
            // the completion callback that follows it.
            BeginBackgroundCommand("Загрузка справочника...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    // The command produces no result object; its only effect is the LoadData call
                    // on the model.
                    result = null;                    
                    SimpleModel.LoadData(args.LinkCache, args.Date);                    
                    return true;
                }).OnCompleted((object sender2, CompleteState e2) =>
                {
                    View.SetFilter(true);
                }).OnFailed((s2, e2) =>
                {
                    Tasks.Tasks.SaveAndShowSvodError(e2.Message, e2);
                })
            );
        }

        /// <summary>
        /// The base save handling runs first, then the view reloads so it reflects what was saved.
        /// </summary>
        public override void OnSaved(object sender, Core.DomainControllers.Abstract.Events.CompleteEventArgs.SaveCompleteEventArgs args)
        {
            base.OnSaved(sender, args);
            View.Reload();
        }
    }
}
