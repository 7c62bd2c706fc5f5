/*
 * Runs a report calculation with the tab mask and backup flag from the view's Calculate event,
 * then hands the resulting protocol to the report task list. OnCalculate builds a background
 * command whose work delegate and completion callback share a captured protocol string, and the
 * subscribe and unsubscribe overrides attach and detach that handler around the base wiring.
 */
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Core.DomainControllers.Abstract.Multithreading;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm
{
    /// <summary>
    ///     Presenter окна формирования отчета
    /// </summary>
    public class ReportCalculateByMaskPresenter : BaseSvodSimplePresenter<IReportCalculateByMaskView, ReportCalculateByMaskModel>
    {

        #region Методы

        #region events subscription

        /// <summary>
        /// подписка на события представления
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            // Base wiring runs first here and last on unsubscribe, so this handler sits inside the
            // base subscription.
            base.SubscribeToViewEvents();
            View.Calculate += OnCalculate;
        }

        /// <summary>
        /// отписка от событий
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            View.Calculate -= OnCalculate;
            base.UnsubscribeFromViewEvents();
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Обработка сообрания нажатия на кнопку формирования отчета
        /// </summary>
        /// <param name="sender">представление</param>
        /// <param name="args"></param>
        private void OnCalculate(IReportCalculateByMaskView sender, CalculateEventArgs args)
        {
            // Resolved for the same DataSource before the command starts, so the completion
            // callback can show the protocol in that presenter's view.
            var taskListPresenter = DomainProvider.ResolvePresenter<ReportTaskListPresenter>(DataSource);
            // Starts empty and is overwritten by the work delegate; the completion callback reads
            // it afterwards.
            var protocol = string.Empty;
            var backgroundCommand = new BackgroundHandlerInViewContextBuilder(
                                                (IBackgroundHandler sender1, out object result, object[] args1) =>
                                                    {
                                                        // The model's return value goes both to the
                                                        // handler's result and to the captured protocol;
                                                        // returning true reports the work as done.
                                                        result = protocol = SimpleModel.Calculate(args.TabMask, args.MakeBackUp);
                                                        return true;
                                                    })
            .OnCompleted((sender2, e2) =>
            {
                // Closes this window, then shows the protocol in the task list view and reloads
                // the task list for this DataSource.
                View.CloseView();
                taskListPresenter.View.ShowProtocol(protocol);
                ReportTaskListPresenter.Reload(DataSource, true);
             });

            BeginBackgroundCommand("Обработка...", backgroundCommand);
        }

        #endregion

        #endregion
    }
}
