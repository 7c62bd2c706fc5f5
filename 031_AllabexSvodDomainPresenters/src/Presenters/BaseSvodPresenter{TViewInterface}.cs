/*
 * Typed-view version of the svod presenter base. It joins the core presenter lifecycle to svod
 * view callbacks: a system journal handler is added and removed along with view event
 * subscriptions. A save button handler is attached to the presenter's View on open and after every
 * reload, and it is detached from the outcome's view on close. "SAVE_FOREGROUND" saves through the
 * model directly and copies the result into an object the view supplies. Progress from save,
 * reload, build and update all goes to one shared handler. Printing is forwarded to a utility
 * along with the presenter's DataSource.
 */
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.Objects;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels;
using Allabex.Core.Views.Events;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.DomainModels;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Abstract;
using System.ComponentModel;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    /// <summary>
    /// TViewInterface must be a reference type that implements IView.
    /// </summary>
    public class BaseSvodPresenter<TViewInterface>
        : Presenter<TViewInterface>
        where TViewInterface : class, IView
    {
        public BaseSvodPresenter(string entityID) : base(entityID) { }

        /// <summary>
        /// проверяет выполняется ли данное представление в фоне
        /// </summary>
        /// <param name="view">представление</param>
        /// <returns></returns>
        public bool IsInThread(IView view)
        {
            // The result comes from ModelUtils.IsInThread applied to the presenter's own View
            // property.
            return ModelUtils.IsInThread(base.View);
        }

        #region Subscribe and unsubscribe
        /// <summary>
        /// подписаться на события представления
        /// </summary>
        /// <param name="view"></param>
        public override void SubscribeToViewEvents(IView view)
        {
            // Base subscriptions come first; the journal handler is layered on top.
            base.SubscribeToViewEvents(view);
            BaseSvodPresenterUtils.AddSystemJournalHandler(view);
        }
        /// <summary>
        /// отписаться от событий представления
        /// </summary>
        /// <param name="view"></param>
        public override void UnsubscribeFromViewEvents(IView view)
        {
            // Teardown runs in the same order as subscription.
            base.UnsubscribeFromViewEvents(view);
            BaseSvodPresenterUtils.RemoveSystemJournalHandler(view);
        }
        #endregion
        #region Open, reload, save, update reload closed
        public override void OnOutcomeOpened(BaseViewableOutcomeInfo outcomeInfo, IViewState viewState)
        {
            base.OnOutcomeOpened(outcomeInfo, viewState);
            // The handler is attached to this presenter's View, not to outcomeInfo.View.
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View);
        }

        public override bool OnOutcomeReloading(BaseViewableOutcomeInfo outcomeInfo)
        {
            // BeforeRefresh runs before the base decides whether to reload, even if the base then
            // cancels it.
            var view = outcomeInfo.View as IRefreshView;
            if (view != null) { view.BeforeRefresh(); }
            return base.OnOutcomeReloading(outcomeInfo);
        }

        public override void OnOutcomeReloaded(object sender, ReloadCompleteEventArgs args)
        {
            // Expects args.OutcomeInfo to be a BaseViewableOutcomeInfo, because its View is read
            // right away.
            var outcomeInfo = args.OutcomeInfo as BaseViewableOutcomeInfo;
            var view = outcomeInfo.View as IRefreshView;
            // AfterRefresh gets the completion state whatever it is, and it runs before the base
            // handling of the reload.
            if (view != null) { view.AfterRefresh(args.CompleteState); }
            base.OnOutcomeReloaded(sender, args);
            // The save button handler is attached to the presenter's View again after every
            // reload.
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View);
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
            // The view gets BeforeSave first; the base's return value then decides whether the
            // save goes ahead.
            var view = outcomeInfo.View as IBaseSvodView;
            if (view != null) { view.BeforeSave(); }
            return base.OnOutcomeSaving(outcomeInfo);
        }

        public override void OnOutcomeSaved(object sender, SaveCompleteEventArgs args)
        {
            if (args.CompleteState == CompleteState.Success)
            {
                // TestSaveResult checks the result before the view is notified.
                BaseSvodPresenterUtils.TestSaveResult(args);
                var view = (args.OutcomeInfo as BaseViewableOutcomeInfo).View as IDataActualizationView;
                // If SaveResult is not a SvodSaveResult, the view receives null.
                if (view != null) { view.OnOutcomeSaved(args.SaveResult as SvodSaveResult); }
            }
        }
        public override void OnOutcomeClosed(BaseViewableOutcomeInfo outcomeInfo)
        {
            // The handler is detached from the outcome's view before base closing runs.
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(outcomeInfo.View);
            base.OnOutcomeClosed(outcomeInfo);
        }
        #endregion
        #region Обработчики событий представления

        /// <summary>
        /// действие по событию от представления - сохранить без оболочки
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
            // Only "SAVE_FOREGROUND" is handled here; other event names go to the base handler.
            switch (e.Event)
            {
                case ("SAVE_FOREGROUND"):
                    // If the model is not a BaseCRUWDModel, the event is ignored and the base
                    // handler is not called.
                    var model = (Model as BaseCRUWDModel);
                    if (model != null)
                    {
                        IOutcomeInfo outcomeInfo;
                        // Data must be an object[] with the outcome info at index 0 and a
                        // SvodSaveResult at index 1; any other shape makes the casts throw.
                        outcomeInfo = (IOutcomeInfo)((ViewEventArgs<object[]>)e).Data[0];
                        var saveResult = (SvodSaveResult)((ViewEventArgs<object[]>)e).Data[1];
                        SvodSaveResult res;
                        // The save runs in the handler itself, so the raising code waits for it to
                        // finish.
                        res = (SvodSaveResult)model.SaveOutcome(outcomeInfo);
                        // Because the handler returns void, results are copied field by field into
                        // the SvodSaveResult the sender passed in.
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

        /// <summary>
        /// события мониторинга прогресса сохранения
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnProgress(object sender, ProgressChangedEventArgs e)
        {
            // All four progress overrides below report through this single handler.
            BaseSvodPresenterUtils.OnProgress(sender, e);
        }
        #endregion

        #region сохранение
        /// <summary>
        /// сохранение
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnSaveProgress(object sender, ProgressChangedEventArgs e)
        {
            OnProgress(sender, e);
        }
        /// <summary>
        /// событие прогресса обновления
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnReloadProgress(object sender, ProgressChangedEventArgs e)
        {
            OnProgress(sender, e);
        }
        /// <summary>
        /// событие прогресса построения
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnBuildProgress(object sender, ProgressChangedEventArgs e)
        {
            OnProgress(sender, e);
        }
        /// <summary>
        /// событие прогресса актуализации
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnUpdateProgress(object sender, ProgressChangedEventArgs e)
        {
            OnProgress(sender, e);
        }
        /// <summary>
        /// обработчик сохранения при сохранении не прошел
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="error"></param>
        protected override void OnSaveFailed(object sender, System.Exception error)
        {
            // The base failure handling runs first, and then the view is told.
            base.OnSaveFailed(sender, error);
            // Expects the sender to be an IBackgroundHandler whose Arguments is an object[] with
            // the outcome info first.
            var args = ((object[])((IBackgroundHandler)sender).Arguments)[0];
            var outcomeInfo = args as BaseViewableOutcomeInfo;
            if (outcomeInfo != null)
            {
                var view = outcomeInfo.View as IDataActualizationView;
                // Null marks a failed save in the same callback the success path uses.
                if (view != null) { view.OnOutcomeSaved(null); }
            }
        }
        #endregion

        #region Печать

        /// <summary>
        /// печать отчета
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="printArgs"></param>
        protected void OnPrintReport(IBaseSvodView sender, PrintReportEventArgs printArgs)
        {
            // A new empty dictionary is passed on each call, together with the presenter's
            // DataSource and the requesting view.
            BaseSvodPresenterUtils.OnPrintReport(DataSource, sender, printArgs, new Allabex.Core.Collections.SerializableDictionary<string>());
        }
        #endregion

    }
}
