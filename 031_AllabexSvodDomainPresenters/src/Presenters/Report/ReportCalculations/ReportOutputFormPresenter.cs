/*
 * Serves a report output form. Four view events each run one model query in a background command.
 * The query result is stored in a local variable captured by the delegate, and the completion
 * callback hands that variable to the sending view. Failures are reported to the task error store
 * using the exception's own message. Handlers attached in SubscribeToViewEvents are detached in
 * UnsubscribeFromViewEvents before the base cleanup.
 */
using System;
using System.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Report.ReportCalculations;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.Views.UI.Report.ReportCalculations;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    public class ReportOutputFormPresenter : BaseSvodSimplePresenter<IReportOutputFormView, ReportOutputFormModel>
    {
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            base.View.PeriodSelect += OnPeriodSelect;
            base.View.ColumnsSelect += OnColumnsSelect;
            base.View.FilterSelect += OnFilterSelect;
            base.View.GetResult += OnGetResult;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.PeriodSelect -= OnPeriodSelect;
            View.ColumnsSelect -= OnColumnsSelect;
            View.FilterSelect -= OnFilterSelect;
            View.GetResult -= OnGetResult;
            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// periodsTable is written by the background delegate and read only in the completion
        /// callback, so the view receives the loaded table.
        /// </summary>
        private void OnPeriodSelect(IReportOutputFormView sender, EventArgs args)
        {
            DataTable periodsTable = null;

            this.BeginBackgroundCommand("Получение доступных периодов...", BghInViewContextBuilder.FromBackgroundCommand(
                delegate(IBackgroundHandler bgHandler, out object result, object[] arguments) { result = null; periodsTable = base.SimpleModel.GetReportPeriods(); return true; }
            ).OnFailed((s, e) => Tasks.SaveAndShowSvodError(e.Message, e)
            ).OnCompleted((s, e) => sender.ShowPeriodSelect(periodsTable)), null);
        }

        private void OnColumnsSelect(IReportOutputFormView sender, EventArgs args)
        {
            DataTable columnsTable = null;

            this.BeginBackgroundCommand("Получение колонок отчета...", BghInViewContextBuilder.FromBackgroundCommand(
                delegate(IBackgroundHandler bgHandler, out object result, object[] arguments) { result = null; columnsTable = base.SimpleModel.GetReportColumns(); return true; }
            ).OnFailed((s, e) => Tasks.SaveAndShowSvodError(e.Message, e)
            ).OnCompleted((s, e) => sender.ShowColumnsSelect(columnsTable)), null);
        }

        /// <summary>
        /// Unlike the period and column queries, the filter query is given the background handler.
        /// </summary>
        private void OnFilterSelect(IReportOutputFormView sender, EventArgs args)
        {
            DataTable filterTable = null;

            this.BeginBackgroundCommand("Получение данных фильтра...", BghInViewContextBuilder.FromBackgroundCommand(
                delegate(IBackgroundHandler bgHandler, out object result, object[] arguments) { result = null; filterTable = base.SimpleModel.GetFilterData(bgHandler); return true; }
            ).OnFailed((s, e) => Tasks.SaveAndShowSvodError(e.Message, e)
            ).OnCompleted((s, e) => sender.ShowFilterSelect(filterTable)), null);
        }

        /// <summary>
        /// If the result is null, nothing is shown. When the view supplied an output stream, the
        /// model receives it and the view is told to show the result without data. Otherwise the
        /// DataSet itself is passed to the view.
        /// </summary>
        private void OnGetResult(IReportOutputFormView sender, GetResultEventArgs args)
        {
            DataSet resultData = null;

            this.BeginBackgroundCommand("Получение данных...", BghInViewContextBuilder.FromBackgroundCommand(
                delegate(IBackgroundHandler bgHandler, out object result, object[] arguments) { result = null; resultData = base.SimpleModel.GetResult(bgHandler, args.OutputStream); return true; }
            ).OnFailed((s, e) => Tasks.SaveAndShowSvodError(e.Message, e)
            ).OnCompleted((s, e) =>
            {
                if (resultData == null)
                {
                    return;
                }
                if (args.OutputStream != null)
                {
                    sender.ShowResult();
                }
                else
                {
                    sender.ShowResult(resultData);
                }
            }), null);
        }
    }
}
