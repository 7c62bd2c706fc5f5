/*
 * Handles the task list grid's actions by turning each view event into a call on the model, a
 * selection dialog or another presenter. These actions are copying, opening forms in the Excel
 * client, deleting, recalculating, recovering, checking, consolidating, calculating totals,
 * autofilling and archiving saved forms. Many handlers do not act at once: they attach a lambda to
 * LocalComplete, so the work runs only when that event is raised. Several of them bracket their
 * work with EventOperationStart and EventOperationEnd on the view. Each non-empty handler wraps
 * its work in ExceptionUtils.SafeExecute, whose error delegate passes the exception and a message
 * to Tasks.SaveAndShowSvodError. The filtering helpers here keep only the saved forms that pass a
 * rights or status test and show an information box when none do.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainObjects;
using Allabex.Core.Identifiers;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Report.Abstract;
using Allabex.Svod.DomainModels.Report.TaskList.Abstract;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Svod;
using Allabex.Svod.DomainObjects.Utils;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Structures.Svod.Results;
using Allabex.Svod.Utils.Structures.Svod.Results.Values;
using Allabex.Svod.Utils.Structures.Validation;
using Allabex.Svod.Utils.Utils.Report;
using Allabex.Svod.Utils.Utils.Report.ConsolidationTask;
using Allabex.Svod.Utils.Utils.Report.ConsolidationTask.Abstract;
using Allabex.Svod.Utils.Utils.Report.ConsolidationTask.Action;
using Allabex.Svod.Utils.Utils.Report.ConsolidationTask.Level;
using Allabex.Svod.Utils.Utils.Report.ConsolidationTask.Settings;
using Allabex.Svod.Utils.Utils.Svod;
using Allabex.Svod.Views.Constants.Field;
using Allabex.Svod.Views.Constants.Location;
using Allabex.Svod.Views.UI.Controls;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Views.UI.Report.TaskList.Abstract;
using FieldType = Allabex.Svod.Views.UI.Constants.Report.TaskList.Abstract.FieldType;
using Allabex.Svod.Utils.Utils.Report.SavedForm;
using Allabex.Svod.Utils.Utils.Svod.Period;
using Allabex.Svod.Views;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations.SavedFormCheckKS;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList {
    /// <summary>
    /// Презентер списка заданий
    /// </summary>
    /// <typeparam name="TView">Вид</typeparam>
    /// <typeparam name="TModel">Модель</typeparam>
    public partial class ReportTaskListPresenterTemplate<TView, TModel>: BaseDictionaryPresenterTemplate<TView, TModel> where TView : IReportTaskListView where TModel : IReportTaskListModel {

        #region Обработчики событий грида

        /// <summary>
        /// Копирует отчет
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы события</param>
        protected override void OnCopyRows(object sender, ControlActionEventArgs e) {
            // Copy runs at once rather than on LocalComplete; the second delegate receives any
            // failure and reports it with a copy-specific message.
            ExceptionUtils.SafeExecute(() => Copy(), (s2, e2) => Tasks.SaveAndShowSvodError("Ошибка при копировании отчета", e2));
        }

        /// <summary>
        /// Открывает excel-клиент
        /// </summary>
        protected override void OnOpenFormExcel(object sender, ControlActionEventArgs e) {
            // The lambda is attached to LocalComplete, so the settings' saved forms are read and
            // filtered only when that event fires. A form passes only with a positive
            // SavedFormLink, both read and write rights, and a FormCode other than RRO in any
            // letter case. For example, a writable form with code rro is left out.
            LocalComplete += (s2, e2) => ExceptionUtils.SafeExecute(() => Open(SimpleModel.Settings.SavedForms, SavedForm => SavedForm.SavedFormLink > 0 && SavedForm.IsRead && SavedForm.IsWrite && !string.Equals("RRO", SavedForm.FormCode, StringComparison.InvariantCultureIgnoreCase)), (s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при открытии excel-клиента", e3));
        }

        /// <summary>
        /// Открывает excel-клиент
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы события</param>
        protected override void OnOpenFormExcel(object sender, ValueEventArgs e) {
            // This overload opens the list carried by the event value instead of the settings'
            // saved forms, and it runs at once. Its filter drops only forms without a positive
            // SavedFormLink, so read and write flags are not tested here.
            List<SavedFormOpenInfo> savedForms = e.GetValue<List<SavedFormOpenInfo> >();
            ExceptionUtils.SafeExecute(() => Open(savedForms, SavedForm => SavedForm.SavedFormLink > 0), (s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при открытии excel-клиента", e3));
        }

        /// <summary>
        /// Открывает excel-клиент
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы события</param>
        protected override void OnOpenFormForRepExcel(object sender, ValueEventArgs e) {
            // Same path as the ValueEventArgs overload of OnOpenFormExcel: the event's own list,
            // filtered on a positive SavedFormLink and opened immediately.
            List<SavedFormOpenInfo> savedForms = e.GetValue<List<SavedFormOpenInfo> >();
            ExceptionUtils.SafeExecute(() => Open(savedForms, SavedForm => SavedForm.SavedFormLink > 0), (s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при открытии excel-клиента", e3));
        }

        /// <summary>
        /// Открывает excel-клиент на вводе отчета по месту
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы события</param>
        protected override void OnOpenMeasurePlaceFormExcel(object sender, ValueEventArgs e) {
            List<SavedFormOpenInfo> savedForms = e.GetValue<List<SavedFormOpenInfo> >();
            // Goes to OpenMeasurePlaceEdit rather than Open, and it additionally keeps only forms
            // with HasMeasurePlace set.
            ExceptionUtils.SafeExecute(() => OpenMeasurePlaceEdit(savedForms, SavedForm => SavedForm.SavedFormLink > 0 && SavedForm.HasMeasurePlace), (s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при открытии excel-клиента", e3));
        }

        /// <summary>
        /// Удаляет заданные параметры отчета
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы события</param>
        protected override void OnDeleteRows(object sender, ControlActionEventArgs e) {
            // IdentifiersForAction is read at the moment of the grid action, unlike the recovery
            // handler, which reads it later inside LocalComplete.
            ExceptionUtils.SafeExecute(() => Delete(SimpleView.IdentifiersForAction), (s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при удалении отчетов", e3));
        }

        /// <summary>
        /// Удаляет результаты
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы события</param>
        protected override void OnDeleteResults(object sender, ControlActionEventArgs e) {
            // The whole step runs inside UIAndSimpleModelBufferAction. This SafeExecute overload
            // receives the task list items plus the before, delete and after delegates in that
            // order, all sharing one error handler.
            UIAndSimpleModelBufferAction(() => {
                ExceptionUtils.SafeExecute(SimpleModel.ReportTaskListItems, (s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при подготовке отчетов", e3),
                    SimpleModel.BeforeDeleteReportTask, SimpleModel.DeleteReportTask, SimpleModel.AfterDeleteReportTask);
                // Row checks are cleared only after the delete sequence has returned, still inside
                // the buffered action.
                SimpleView.ClearItemChecks();
            });
        }

        /// <summary>
        /// Пересчитывает результаты
        /// </summary>
        /// <param name="sender">Отправитель объекта</param>
        /// <param name="e">Параметры события</param>
        protected override void OnRecalculateReportTask(object sender, ControlActionEventArgs e) {
            // The indicator starts at once, while the recalculation itself waits for
            // LocalComplete. The matching EventOperationEnd is the last statement of the deferred
            // lambda, after the buffered action.
            SimpleView.EventOperationStart();
            LocalComplete += (s2, e2) => {
                UIAndSimpleModelBufferAction(() => {
                    ExceptionUtils.SafeExecute(SimpleModel.ReportTaskListItems, (s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при подготовке отчетов", e3),
                        SimpleModel.RecalculateReportTask);
                    SimpleView.ClearItemChecks();
                });
                SimpleView.EventOperationEnd();
            };
        }

        /// <summary>
        /// Восстанавливает удаленный отчет
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы события</param>
        protected override void OnRecoverRows(object sender, ControlActionEventArgs e) {
            SimpleView.EventOperationStart();
            LocalComplete += (s3, e3) => {
                // The selected identifiers are read when LocalComplete fires, not when the row
                // action was raised. EventOperationEnd follows SafeExecute, so it runs after
                // either a successful Recovery or its reported error.
                ExceptionUtils.SafeExecute(() => Recovery(SimpleView.IdentifiersForAction), (s4, e4) => Tasks.SaveAndShowSvodError("Ошибка при восстановлении отчетов", e4));
                SimpleView.EventOperationEnd();
            };
        }

        /// <summary>
        /// Follows the same deferred, bracketed pattern as OnRecoverRows, but RecoverAll takes no
        /// identifiers, so the grid selection plays no part.
        /// </summary>
        protected override void OnRecoverAllRows(object sender, ControlActionEventArgs e) {
            SimpleView.EventOperationStart();
            LocalComplete += (s3, e3) => {
                ExceptionUtils.SafeExecute(RecoverAll, (s4, e4) => Tasks.SaveAndShowSvodError("Ошибка при восстановлении отчетов", e4));
                SimpleView.EventOperationEnd();
            };
        }

        /// <summary>
        /// Грузит права
        /// </summary>
        protected override void OnLoadRowsPermissions(object sender, ControlActionEventArgs e) {
            // Permissions are requested from the view with argument 0 once LocalComplete fires,
            // not at the time of the grid event.
            LocalComplete += (s3, e3) => ExceptionUtils.SafeExecute(() => SimpleView.EventLoadRowsPermissions(0), (s2, e2) => Tasks.SaveAndShowSvodError("Ошибка при загрузке прав", e2));
        }

        #endregion

        /// <summary>
        /// Проверяет отчет
        /// </summary>
        /// <param name="sender">Отправитель события</param>
        /// <param name="e">Агрументы события</param>
        protected override void OnReportCheck(object sender, ControlActionEventArgs e) {
            // The check covers the settings' saved forms with only a positive SavedFormLink
            // required. Check then either opens the selection or shows the no-rights box.
            LocalComplete += (s3, e3) => ExceptionUtils.SafeExecute(() => Check(SimpleModel.Settings.SavedForms, SavedForm => SavedForm.SavedFormLink > 0), (s2, e2) => Tasks.SaveAndShowSvodError("Ошибка при сравнении отчетов", e2));
        }

        protected override void OnFormMeasurePlaceEdit(object sender, ControlActionEventArgs e) {
            // Deferred like the check; MeasurePlaceEdit receives only forms with a positive
            // SavedFormLink and HasMeasurePlace set.
            LocalComplete += (s3, e3) => ExceptionUtils.SafeExecute(() => MeasurePlaceEdit(SimpleModel.Settings.SavedForms, SavedForm => SavedForm.SavedFormLink > 0 && SavedForm.HasMeasurePlace), (s2, e2) => Tasks.SaveAndShowSvodError("Ошибка при обработке документа Место проведения измерений", e2));
        }

        /// <summary>
        /// Подготавливает задание
        /// </summary>
        private void Prepare() {
            // ToTable with distinct set to true yields one row per LINK_TASK value, so rows with
            // task links 5, 5 and 7 become the list 5, 7 before it reaches PrepareReportTask.
            var tasks = SimpleView.DataView.ToTable(true, "LINK_TASK").AsEnumerable().Select(r => Convert.ToInt32(r["LINK_TASK"])).ToList();
            SimpleModel.PrepareReportTask(tasks);
        }

        /// <summary>
        /// Подготавливает задание
        /// </summary>
        private void PrepareTaskVP() {
            // Same distinct extraction of LINK_TASK values as Prepare, passed to
            // PrepareReportTaskVP instead.
            var tasks = SimpleView.DataView.ToTable(true, "LINK_TASK").AsEnumerable().Select(r => Convert.ToInt32(r["LINK_TASK"])).ToList();
            SimpleModel.PrepareReportTaskVP(tasks);
        }

        /// <summary>
        /// Проверяет отчеты
        /// </summary>
        private new void Check(List<SavedFormOpenInfo> savedForms, Func<SavedFormOpenInfo, bool> check) {
            // ToList runs the predicate once per form and fixes the result, so Any and the outcome
            // identifier below see the same set of forms.
            var forms = savedForms.Where(check).ToList();
            if (forms.Any()) {
                // The filtered forms travel inside the outcome identifier, together with action
                // CheckKsInside and CheckKSMode.Logics, to whatever handles the selection.
                ReportCalculationsSettingsIdentifier outcomeIdentifierFirst = new ReportCalculationsSettingsIdentifier { ActionType = ActionType.CheckKsInside, SavedForms = forms, CheckKSMode = CheckKSMode.Logics };
                // The selection is keyed by CHECK_MDKS, allows multiple choices and is given the
                // current ViewContext as its blocking context.
                View.OnValuesSelecting(new SelectingViewEventArgs.Builder("CHECK_MDKS", null).BlockingViewContext(ViewContext).OutcomeIdentifier(outcomeIdentifierFirst).MultiSelect(true).Build());
            } else {
                // Reached whenever no form passes the filter, including when the list of saved
                // forms is empty.
                ChooseBox.Show("Нет прав на проверку контрольных соотношений", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Info);
            }
        }

        /// <summary>
        /// СВОД
        /// </summary>
        protected override void OnSavedFormSvod(object sender, ControlActionEventArgs e) {
            // A form qualifies only when it is writable, not signed, and its status link counts as
            // edited against SimpleModel.Statuses. The same three-part test also gates totals and
            // both autofill paths below.
            LocalComplete += (s3, e3) => ExceptionUtils.SafeExecute(() => Svod(SimpleModel.Settings.SavedForms, savedForm => savedForm.IsWrite && !savedForm.IsSigned
                && Utils.Utils.SavedFormStatusUtils.IsStatusEdited(SimpleModel.Statuses, savedForm.SavedFormStatusLink)), (s2, e2) => Tasks.SaveAndShowSvodError("Ошибка при сведении отчета", e2));
        }

        /// <summary>
        /// Сводит отчеты
        /// </summary>
        private void Svod(List<SavedFormOpenInfo> savedForms, Func<SavedFormOpenInfo, bool> check) {
            var forms = savedForms.Where(check).ToList();
            if (forms.Any()) {
                // Every consolidation request sets CheckKS to true, and the filtered forms again
                // ride in the outcome identifier.
                ReportCalculationsSettingsIdentifier outcomeIdentifier = new ReportCalculationsSettingsIdentifier { ActionType = ActionType.Svod, SavedForms = forms, CheckKS = true };
                // The selection is keyed by SVOD1, allows multiple choices and is given the
                // current view context as its blocking context.
                View.OnValuesSelecting(new SelectingViewEventArgs.Builder("SVOD1", null).BlockingViewContext(ViewContext).OutcomeIdentifier(outcomeIdentifier).MultiSelect(true).Build());
            } else {
                ChooseBox.Show("Нет прав на свод", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Info);
            }
        }

        /// <summary>
        /// Расчет итогов
        /// </summary>
        protected override void OnCalculateResults(object sender, ControlActionEventArgs e) {
            // The indicator starts here. The error handler ends it on failure, and CalculateResults ends it when no form qualifies.
            SimpleView.EventOperationStart();
            // Passing false means the calculation context is built with CheckKS off.
            // OnCalculateResultsWithChecks differs only by passing true.
            LocalComplete += (s3, e3) => ExceptionUtils.SafeExecute(() =>
                CalculateResults(SimpleModel.Settings.SavedForms, savedForm => savedForm.IsWrite && !savedForm.IsSigned
                    && Utils.Utils.SavedFormStatusUtils.IsStatusEdited(SimpleModel.Statuses, savedForm.SavedFormStatusLink), false),
                (s2, e2) => { Tasks.SaveAndShowSvodError("Ошибка при расчете итогов", e2); SimpleView.EventOperationEnd(); });
        }

        /// <summary>
        /// Расчет итогов с проверкой КС
        /// </summary>
        protected override void OnCalculateResultsWithChecks(object sender, ControlActionEventArgs e)
        {
            SimpleView.EventOperationStart();
            // Identical to OnCalculateResults except that true is passed, which becomes CheckKS on
            // the calculation context.
            LocalComplete += (s3, e3) => ExceptionUtils.SafeExecute(() =>
                    CalculateResults(SimpleModel.Settings.SavedForms, savedForm => savedForm.IsWrite && !savedForm.IsSigned
                                                                                   && Utils.Utils.SavedFormStatusUtils.IsStatusEdited(SimpleModel.Statuses, savedForm.SavedFormStatusLink), true),
                (s2, e2) => { Tasks.SaveAndShowSvodError("Ошибка при расчете итогов", e2); SimpleView.EventOperationEnd(); });
        }

        /// <summary>
        /// Расчет итогов
        /// </summary>
        private void CalculateResults(List<SavedFormOpenInfo> savedForms, Func<SavedFormOpenInfo, bool> condition, bool checkKSAfter) {
            var forms = savedForms.Where(condition).ToList();
            if (forms.Any()) {
                // Each filtered form is wrapped in a SavedFormCheckKSInfo and handed to
                // ReportCalculationsPresenter along with this presenter. Only the empty branch
                // below ends the indicator inside this method.
                ReportCalculationsPresenter.CalculateResults(this, new SavedFormCalculationContext { CheckKS = checkKSAfter, SavedForms = forms.Select(sf => new SavedFormCheckKSInfo(sf)).ToList() });
            } else {
                SimpleView.EventOperationEnd();
                ChooseBox.Show("Нет прав на расчет итогов", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Info);
            }
        }

        /// <summary>
        /// Автозаполнение
        /// </summary>
        protected override void OnAutofill(object sender, ControlActionEventArgs e) {
            // Deferred to LocalComplete, with the same writable, unsigned, edited-status filter
            // used for consolidation.
            LocalComplete += (s3, e3) => ExceptionUtils.SafeExecute(() =>
                Autofill(SimpleModel.Settings.SavedForms, savedForm => savedForm.IsWrite && !savedForm.IsSigned
                    && Utils.Utils.SavedFormStatusUtils.IsStatusEdited(SimpleModel.Statuses, savedForm.SavedFormStatusLink)), (s2, e2) => Tasks.SaveAndShowSvodError("Ошибка при автозаполнении", e2));
        }

        /// <summary>
        /// Автозаполнение
        /// </summary>
        private void Autofill(List<SavedFormOpenInfo> savedForms, Func<SavedFormOpenInfo, bool> condition) {
            var forms = savedForms.Where(condition).ToList();
            if (forms.Any()) {
                // Unlike Check and Svod, the filtered forms go as the selection value itself and
                // DataSource is passed along, with no outcome identifier and no multi-select.
                View.OnValuesSelecting(new SelectingViewEventArgs.Builder("AUTOFILL", forms).BlockingViewContext(ViewContext).DataSource(DataSource).Build());
            } else {
                ChooseBox.Show("Нет прав на автозаполнение", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Info);
            }
        }

        /// <summary>
        /// Очистить контрольные соотношения
        /// </summary>
        protected override void OnCheckKsClear(object sender, ControlActionEventArgs e) {
        }

        /// <summary>
        /// Автозаполнение
        /// </summary>
        protected override void OnAutofillValue(object sender, ControlActionEventArgs e) {
            // Runs immediately rather than on LocalComplete, and it uses the same writable,
            // unsigned, edited-status filter.
            ExceptionUtils.SafeExecute(() => AutofillValue(SimpleModel.Settings.SavedForms,
                 savedForm => savedForm.IsWrite && !savedForm.IsSigned && Utils.Utils.SavedFormStatusUtils.IsStatusEdited(SimpleModel.Statuses, savedForm.SavedFormStatusLink)),
                 (s2, e2) => {
                     // On failure the user first sees this message box. The error is then saved
                     // and shown, and ClearLocalIndication is called last.
                     ChooseBox.Show("Ошибка при составлении отчетов. Обратитесь в службу технической поддержки.", "Ошибка.", ChooseBoxButtons.Ok, ChooseIcons.Error);
                     Tasks.SaveAndShowSvodError("Ошибка при автозаполнении", e2);
                     ClearLocalIndication();
                 });
        }

        /// <summary>
        /// Автозаполнение
        /// </summary>
        private void AutofillValue(List<SavedFormOpenInfo> savedForms, Func<SavedFormOpenInfo, bool> condition) {
            // The indicator starts only when at least one form passes; with none, only the
            // no-rights box appears.
            var forms = savedForms.Where(condition).ToList();
            if (forms.Any()) {
                SimpleView.EventOperationStart();

                // Forms that compare equal under SavedFormOpenInfoEqualityComparer get a single
                // background run. For example, three filtered forms of which two compare equal
                // start two runs.
                foreach (var form in forms.Distinct(new SavedFormOpenInfoEqualityComparer()))
                {
                    // The constructor's delegate only waits 1000 milliseconds and returns true,
                    // touching no form. Since C# 5 the foreach variable is fresh on each
                    // iteration, so the completion callback given to Start uses this iteration's
                    // form when it calls CreateAndAutoFillAction.
                    new BackgroundActions(0, s =>
					{
						ThreadSleep(1000);
						return true;
					})
                        .AddItem(new TaskAction(0,
                        delegate(IBackgroundHandler bgHandler, out Object result, object[] parameters)
                        {
                            // FillSavedForms receives the whole filtered list, not just the form
                            // of the current iteration.
                            SimpleModel.FillSavedForms(forms);
                            
                            // The out parameter must be assigned before the delegate returns; this
                            // task produces no result.
                            result = null;
                            return true;
                        }
                        ))
                        .Start(null, ((s4, e4) => ReportCreateAndAutofillPresenter.CreateAndAutoFillAction(this, form, SimpleModel.NeedAutoFillCellComments())));
                }
            } else {
                ChooseBox.Show("Нет прав на автозаполнение", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Info);
            }
        }

        /// <summary>
        /// Отправляет в архив
        /// </summary>
        protected override void OnSendToArchive(object sender, ControlActionEventArgs e) {
            // Archiving goes through Print with forms that have both read and print rights,
            // passing true for both flags. It runs when LocalComplete fires.
            LocalComplete += (s3, e3) => ExceptionUtils.SafeExecute(() => Print(SavedForm => SavedForm.IsRead && SavedForm.IsPrint, true, true), (s2, e2) => Tasks.SaveAndShowSvodError("Ошибка при отправке отчетов в архив", e2));
        }
    }
}
