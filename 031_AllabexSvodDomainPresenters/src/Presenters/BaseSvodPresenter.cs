/*
 * Adapts the core presenter to svod views by hanging extra handlers and view callbacks on the
 * outcome lifecycle. Subscribing and unsubscribing add and remove a system journal handler on the
 * view. A save button handler is attached when an outcome opens and after each reload, and it is
 * detached on close. Save, reload, build and update progress all go to one shared handler. The
 * "SAVE_FOREGROUND" view event saves directly through the model. The other hooks call optional
 * view interfaces: refresh hooks around a reload, BeforeSave before a save, and OnOutcomeSaved
 * with a result after a save or with null after a failed one.
 */
using System.ComponentModel;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.DomainModels;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Objects;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Data;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.Events.Report;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Svod.DomainModels;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    /// <summary>
    /// базовый класс для всех презентеров свода
    /// </summary>
    public class BaseSvodPresenter : Presenter
    {
        #region Constructors
        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="entityID">идентификатор презентера</param>
        public BaseSvodPresenter(string entityID)
            : base(entityID)
        {
        }
        #endregion
        #region Subscribe and unsubscribe
        /// <summary>
        /// подпись на события на представлении
        /// </summary>
        /// <param name="view"></param>
        public override void SubscribeToViewEvents(IView view)
        {
            // Base subscriptions come first; the journal handler is added on top of them.
            base.SubscribeToViewEvents(view);
            BaseSvodPresenterUtils.AddSystemJournalHandler(view);
        }
        /// <summary>
        /// отписка от событий на представлении
        /// </summary>
        /// <param name="view"></param>
        public override void UnsubscribeFromViewEvents(IView view)
        {
            // Teardown runs in the same order as subscription, so both sets of handlers are gone
            // once this returns.
            base.UnsubscribeFromViewEvents(view);
            BaseSvodPresenterUtils.RemoveSystemJournalHandler(view);
        }
        /// <summary>
        /// действие по событию от представления - сохранить без оболочки
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
            // Only "SAVE_FOREGROUND" is handled here; every other event name falls through to the
            // base handler.
            switch (e.Event)
            {
                case ("SAVE_FOREGROUND"):
                    // If the model is not a BaseCRUWDModel, the event is ignored and the base
                    // handler is not called either.
                    var model = (Model as BaseCRUWDModel);
                    if (model != null)
                    {
                        IOutcomeInfo outcomeInfo;
                        // The event must be a ViewEventArgs<object[]> with the outcome at index 0
                        // and a SvodSaveResult at index 1; any other shape makes these casts
                        // throw.
                        outcomeInfo = (IOutcomeInfo)((ViewEventArgs<object[]>)e).Data[0];
                        var saveResult = (SvodSaveResult)((ViewEventArgs<object[]>)e).Data[1];
                        SvodSaveResult res;
                        // SaveOutcome runs inside the handler itself rather than as a background
                        // command, so the raising code waits until the save has finished.
                        res = (SvodSaveResult)model.SaveOutcome(outcomeInfo);
                        // The handler returns void, so the only way results reach the sender is by
                        // copying these four fields into the object it passed in Data[1].
                        saveResult.ErrorID = res.ErrorID;
                        saveResult.Protocol = res.Protocol;
                        saveResult.ReportOutputTable = res.ReportOutputTable;
                        saveResult.StoredProcedureName = res.StoredProcedureName;
                    }
                    break;
                default:
                    base.DefaultViewUICallHandler(sender, e);
                    break;
            }
        }
        #endregion
        /// <summary>
        /// события мониторинга прогресса сохранения
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnProgress(object sender, ProgressChangedEventArgs e)
        {
            // Shared target of all four progress overrides below.
            BaseSvodPresenterUtils.OnProgress(sender, e);
        }
        #region Overrides
        /// <summary>
        /// Save, reload, build and update progress are reported the same way.
        /// </summary>
        protected override void OnSaveProgress(object sender, ProgressChangedEventArgs e)
        {
            OnProgress(sender, e);
        }
        protected override void OnReloadProgress(object sender, ProgressChangedEventArgs e)
        {
            OnProgress(sender, e);
        }
        protected override void OnBuildProgress(object sender, ProgressChangedEventArgs e)
        {
            OnProgress(sender, e);
        }
        protected override void OnUpdateProgress(object sender, ProgressChangedEventArgs e)
        {
            OnProgress(sender, e);
        }
        public override void OnOutcomeOpened(BaseViewableOutcomeInfo outcomeInfo, Core.Views.ViewStates.IViewState viewState)
        {
            // The save button handler goes onto the outcome's own view once base opening is done.
            base.OnOutcomeOpened(outcomeInfo, viewState);
            BaseSvodPresenterUtils.AddSaveButtonHandler(outcomeInfo.View);
        }

        public override bool OnOutcomeReloading(BaseViewableOutcomeInfo outcomeInfo)
        {
            // BeforeRefresh runs before the base decides whether to reload, so it runs even if the
            // base returns false and cancels the reload.
            var view = outcomeInfo.View as IRefreshView;
            if (view != null) { view.BeforeRefresh(); }
            return base.OnOutcomeReloading(outcomeInfo);
        }
        public override void OnOutcomeReloaded(object sender, ReloadCompleteEventArgs args)
        {
            // The base handling runs first. AfterRefresh then gets the completion state whatever
            // it is, and the save button handler is attached again after every reload.
            base.OnOutcomeReloaded(sender, args);
            // Expects args.OutcomeInfo to be a BaseViewableOutcomeInfo, because its View is read
            // on the next line.
            var outcomeInfo = args.OutcomeInfo as BaseViewableOutcomeInfo;
            var view = outcomeInfo.View as IRefreshView;
            if (view != null) { view.AfterRefresh(args.CompleteState); }
            BaseSvodPresenterUtils.AddSaveButtonHandler(outcomeInfo.View);
        }
        public override void OnOutcomeUpdated(object sender, UpdateCompleteEventArgs args)
        {
            // The view is told only on success, and the base handler is not called from this
            // override.
            if (args.CompleteState == CompleteState.Success)
            {
                var view = (args.OutcomeInfo as BaseViewableOutcomeInfo).View as IUpdateView;
                if (view != null) { view.CompleteUpdate(); }
            }
        }
        public override bool OnOutcomeSaving(BaseViewableOutcomeInfo outcomeInfo)
        {
            // The view gets BeforeSave before the base decides whether to save; the base's return
            // value decides it.
            var view = outcomeInfo.View as IBaseSvodView;
            if (view != null) { view.BeforeSave(); }
            return base.OnOutcomeSaving(outcomeInfo);
        }

        public override void OnOutcomeSaved(object sender, SaveCompleteEventArgs args)
        {
            if (args.CompleteState == CompleteState.Success)
            {
                // TestSaveResult checks the result before the view is told about it.
                BaseSvodPresenterUtils.TestSaveResult(args);
                var view = (args.OutcomeInfo as BaseViewableOutcomeInfo).View as IDataActualizationView;
                // If SaveResult is not a SvodSaveResult, the view receives null.
                if (view != null) { view.OnOutcomeSaved(args.SaveResult as SvodSaveResult); }
            }
        }

        protected override void OnSaveFailed(object sender, System.Exception error)
        {
            base.OnSaveFailed(sender, error);
            // Expects the sender to be an IBackgroundHandler whose Arguments is an object[] with
            // the outcome info first.
            var args = ((object[])((IBackgroundHandler)sender).Arguments)[0];
            var outcomeInfo = args as BaseViewableOutcomeInfo;
            if (outcomeInfo != null)
            {
                var view = outcomeInfo.View as IDataActualizationView;
                // Passing null tells the view that no save result exists, through the same
                // callback the success path uses.
                if (view != null) { view.OnOutcomeSaved(null); }
            }
        }
        public override void OnOutcomeClosed(BaseViewableOutcomeInfo outcomeInfo)
        {
            // The save button handler is detached before base closing, while the outcome's view is
            // still reachable.
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(outcomeInfo.View);
            base.OnOutcomeClosed(outcomeInfo);
        }
        #endregion
    }

}
