/*
 * Serves a report output window whose view asks for periods, columns, filter data and the final
 * result. Each of the four handlers follows one pattern: a local is captured, a background work
 * delegate fills it from the model, failures are shown and logged through ErrorHelper, and the
 * completion callback passes the local to the view that raised the event. Subscription and
 * unsubscription mirror each other, with the base class wiring outside the four handlers.
 */
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Allabex.Core.Multithreading;
using System.Data;
using Allabex.Core.Views.Events;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm
{
    /// <summary>
    ///     Presenter окна формирования формы отчета
    /// </summary>
    public class ReportOutputFormPresenter : BaseSvodSimplePresenter<IReportOutputFormView, ReportOutputFormModel>
    {

        #region Методы

        #region events subscription

        /// <summary>
        /// подписка на события представления
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.PeriodSelect += OnPeriodSelect;
            View.ColumnsSelect += OnColumnsSelect;
            View.FilterSelect += OnFilterSelect;
            View.GetResult += OnGetResult;
        }

        /// <summary>
        /// отписка от событий
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            // Must remove exactly the handlers added in SubscribeToViewEvents, otherwise the view
            // keeps calling this presenter after it is detached.
            View.PeriodSelect -= OnPeriodSelect;
            View.ColumnsSelect -= OnColumnsSelect;
            View.FilterSelect -= OnFilterSelect;
            View.GetResult -= OnGetResult;
            base.UnsubscribeFromViewEvents();
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Обработка события нажатия на кнопку выбора периода
        /// </summary>
        /// <param name="sender">представление</param>
        /// <param name="args"></param>
        private void OnPeriodSelect(IReportOutputFormView sender, ViewEventArgs args)
        {
            // Null until the work delegate assigns it; the completion callback passes whatever it
            // holds, so a null from the model reaches ShowPeriodSelect unchanged.
            DataTable periodsTable = null;
            var backgroundCommand = new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                    {
                        // The handler's out result is unused; data travels through the captured
                        // local instead, and returning true marks the work as successful.
                        result = null;
                        periodsTable = SimpleModel.GetReportPeriods();
                        return true;
                    })
                .OnFailed((s, e) => ErrorHelper.ShowAndLogError(e.Message, e))
                .OnCompleted((s, e) => sender.ShowPeriodSelect(periodsTable));

            BeginBackgroundCommand("Получение доступных периодов...", backgroundCommand);
        }

        /// <summary>
        /// Обработка события нажатия на кнопку выбора колонок
        /// </summary>
        /// <param name="sender">представление</param>
        /// <param name="args"></param>
        private void OnColumnsSelect(IReportOutputFormView sender, ViewEventArgs args)
        {
            // Same flow as the period handler, with the column table from GetReportColumns going
            // to ShowColumnsSelect.
            DataTable columnsTable = null;
            var backgroundCommand = new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                    {
                        result = null;
                        columnsTable = SimpleModel.GetReportColumns();
                        return true;
                    })
                .OnFailed((s, e) => ErrorHelper.ShowAndLogError(e.Message, e))
                .OnCompleted((s, e) => sender.ShowColumnsSelect(columnsTable));

            BeginBackgroundCommand("Получение колонок отчета...", backgroundCommand);
        }

        /// <summary>
        /// Обработка события нажатия на кнопку выбора фильтра
        /// </summary>
        /// <param name="sender">представление</param>
        /// <param name="args"></param>
        private void OnFilterSelect(IReportOutputFormView sender, ViewEventArgs args)
        {
            // Same flow again for filter data, delivered to ShowFilterSelect once the work
            // completes.
            DataTable filterTable = null;
            var backgroundCommand = new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                    {
                        result = null;
                        filterTable = SimpleModel.GetFilterData();
                        return true;
                    })
                .OnFailed((s, e) => ErrorHelper.ShowAndLogError(e.Message, e))
                .OnCompleted((s, e) => sender.ShowFilterSelect(filterTable));

            BeginBackgroundCommand("Получение данных фильтра...", backgroundCommand);
        }

        /// <summary>
        /// Обработка события нажатия на кнопку получения результата
        /// </summary>
        /// <param name="sender">представление</param>
        /// <param name="args">параметры события</param>
        private void OnGetResult(IReportOutputFormView sender, GetResultEventArgs args)
        {
            // Holds the DataSet from GetResult; the completion callback inspects it to decide what
            // the view receives.
            DataSet resultData = null;
            var backgroundCommand = new BackgroundHandlerInViewContextBuilder(
                                                        (IBackgroundHandler bgHandler, out object result, object[] arguments) =>
            {
                result = null;
                // The OutputStream from the event args, possibly null, is passed straight to the
                // model.
                resultData = SimpleModel.GetResult(args.OutputStream);
                return true;
            })
                .OnFailed((s, e) => ErrorHelper.ShowAndLogError(e.Message, e))
                .OnCompleted((s, e) =>
            {
                // A null DataSet means the view gets no call at all. With a non-null OutputStream
                // the view gets the parameterless ShowResult; without one the DataSet itself is
                // handed over, so a null stream and a filled DataSet lead to
                // ShowResult(resultData).
                if (resultData == null) return;
                if (args.OutputStream != null) sender.ShowResult();
                else sender.ShowResult(resultData);
                
            });

            BeginBackgroundCommand("Получение данных...", backgroundCommand);
        }

        #endregion

        #endregion
    }
}
