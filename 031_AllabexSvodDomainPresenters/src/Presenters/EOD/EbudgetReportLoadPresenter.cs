/*
 * Loads electronic-budget reports into the model's data set and fills the organization and budget
 * columns of rows from a budget hierarchy chosen in a dialog. Selection takes two steps. First,
 * GetSelectablePresenterKey opens the budget hierarchy presenter for the "BUDGET_HIERARCHY"
 * relation. Then OnValuesSelected copies the chosen values into the current row or a new one and
 * hands the selection on to the view. The "LOAD" group operation is intercepted and run as a
 * background command whose HTML protocol is shown once loading has finished.
 */
using System;
using System.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.EOD;
using Allabex.Core.Collections;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.Utils;
using Allabex.Svod.DomainModels.Tasks;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
    /// <summary> презентер для загрузки отчетов из электронного бюджета </summary>
    public class EbudgetReportLoadPresenter : BaseDictionaryPresenterTemplate<IEbudgetReportLoadView, EbudgetReportLoadModel>
    {
        /// <summary>Возвращает презентер, который необходимо вызвать при вызове выбора значения</summary>
        /// <param name="selectingViewArgs">Аргументы события выбора значения</param>
        /// <returns>Проинициализированный объект агрументов, необходимый для вызова выбора значения</returns>
        public override Core.DomainControllers.Abstract.Select.SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // Only the "BUDGET_HIERARCHY" relation opens a selector: a dialog of
            // BudgetHierarchyPresenter whose identifier is set to today's version with versions
            // shown; any other relation gets null.
            var relationID = selectingViewArgs.RelationID;
            if (relationID == "BUDGET_HIERARCHY")
                return new Core.DomainControllers.Abstract.Select.SelectablePresenterKey(
                    typeof(BudgetHierarchyPresenter),
                    "BUDGET_HIERARCHY",
                    new BudgetHierarchyIdentifier { Version = DateTime.Today, ShowVersions = true },
                    new Core.Views.Abstract.ViewContext.FrameContext(Core.Views.Abstract.Frame.FrameType.Dialog));
            return null;
        }

        /// <summary>   Обработчик события, вызываемого при выборе одного или нескольких значений</summary>
        /// <param name="sender">Источник</param>
        /// <param name="selectedValues">Выбранные значения</param>
        /// <param name="modifyingContext">Модификатор выбора</param>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
        {
            foreach (var item in selectedValues)
            {
                // If the modifying context holds a DataRow, every selected item writes into that
                // same row, so with several items the last item's values remain; otherwise a new
                // model record is created for each item.
                var currentRow = modifyingContext.Current as DataRow ?? SimpleModel.CreateNewRecord();
                if (currentRow != null)
                {
                    string relationID = modifyingContext.RelationID;
                    if (relationID == "BUDGET_HIERARCHY")
                    {
                        currentRow["LINK_ORGANIZATION"] = item["LINK_ORGANIZATION"];
                        // Display columns join code and name, for example code "0101" and short
                        // name "School" give "0101 - School", while the LINK_ and code columns
                        // keep the raw values.
                        currentRow["ORGANIZATION"] = String.Format("{0} - {1}", item["ORGANIZATION_CODE"], item["ORGANIZATION_NAME_SHORT"]);
                        currentRow["CODE"] = item["ORGANIZATION_CODE"];

                        currentRow["LINK_BUDGET"] = item["LINK_BUDGET"];
                        currentRow["BUDGET"] = String.Format("{0} - {1}", item["BUDGET_CODE"], item["BUDGET_NAME"]);
                        currentRow["BUDGET_CODE"] = item["BUDGET_CODE"];

                        // KBP and VB are reset to DBNull on every hierarchy pick, so any earlier
                        // values in the row are dropped.
                        currentRow["KBP"] = DBNull.Value;
                        currentRow["VB"] = DBNull.Value;

                        // EndEdit commits the row's pending edits before the view is updated.
                        currentRow.EndEdit();
                    }
                }
            }
            // The view receives the whole selection and context whatever the relation, after the
            // rows have been changed.
            View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }

        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            switch (args.OperationCode)
            {
                // Only "LOAD" is handled here and returns early; every other operation code goes
                // to the base implementation.
                case "LOAD":
                    {
                        LoadReports(args);
                        return;
                    }
            }

            base.BackgroundOperation(args);
        }

        /// <summary> Загрузка отчетов</summary>
        private void LoadReports(ObjectGroupOperationEventArgs args)
        {
            // The command body captures res and loaded, and OnCompleted reads them; loaded becomes
            // true only after LoadReportsFromEB returns, so a load that throws leaves the protocol
            // unshown.
            var res = string.Empty;
            var loaded = false;
            BeginBackgroundCommand("Загрузка отчетов из электронного бюджета...",
                Core.DomainControllers.Abstract.Multithreading.BghInViewContextBuilder.FromBackgroundCommand(
                    (IBackgroundHandler bghandler, out object result, object[] parameters) => 
                    {
                        // The DATE additional argument is read when the body runs; if it is
                        // absent, the current date and time are used.
                        var date = args.GetAdditional<DateTime>("DATE", DateTime.Now);
                        res = OpenBudgetTasks.LoadReportsFromEB(bghandler, DataSource, date, SimpleModel.DataSet);
                        loaded = true;
                        result = null;
                        return true;
                    })
                    .OnCompleted((s2, e2) =>
                        {
                            // The loaded flag, not the complete state, decides whether the
                            // protocol appears.
                            if (loaded)
                                View.ShowHtmlProtocol(res);
                        })
                    .OnProgress(OnProgress)
                    .OnFailed((s3, e3) => { Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при загрузке данных", e3);}));
        }
    }
}
