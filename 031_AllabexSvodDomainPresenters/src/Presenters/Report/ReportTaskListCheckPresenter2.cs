/*
 * Runs group operations on the selected saved reports of a task-list check view: signing,
 * unsigning, the approval list, inside- and between-document check-sum checks, printing, signature
 * info and opening a report. OnGroupOperation starts OnGroupOperationBackground on a background
 * handler, and BeginGroupOperationCompleted reads the handler's Result to show output, reload, or
 * raise a new selection through OnValuesSelecting. GetSelectablePresenterKey maps that selection's
 * relation ID to a modal presenter key, and OnValuesSelected receives the user's choice under the
 * same relation ID to run the check or the print. Background lambdas pass their results to
 * completion callbacks through captured local variables, which the completion callbacks read. EDS
 * signing continues through view callbacks and the two view events attached in
 * SubscribeToViewEvents.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainObjects;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainObjects.MetaData;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report;
using Allabex.Svod.DomainObjects.SaveResults;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.Options;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.Events.Report;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Report;
using Allabex.Svod.Views.ViewLogic;
using Allabex.Core.Collections;
using Allabex.Core.DomainModels;
using Allabex.Core.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.ViewStates;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;

namespace Allabex.Svod.DomainPresenters.Presenters.Report
{
    /// <summary>
    /// Presenter built on the base dictionary template, with SimpleModel as the task-list model,
    /// View as the check view and DataSource for every load, save and signature model call.
    /// </summary>
    public class ReportTaskListCheckPresenter2 : BaseDictionaryPresenterTemplate<IReportTaskListCheckView2, ReportTaskListCheckModel2>
    {
        #region Перекрытие методов
        /// <summary>
        /// Перекрытие метода, подписывающегося на события представления
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            // Base subscriptions are made first and the two signature events are added afterwards;
            // UnsubscribeFromViewEvents removes them in the reverse order.
            base.SubscribeToViewEvents();
            View.GetSignData += View_GetSignData;
            View.SaveSignData += View_SaveSignData;
        }

        /// <summary>
        /// Перекрытие метода, отписывающегося от событий представления
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            // Removing with -= uses the same method groups that were added, so these handlers are
            // detached; removing a handler that was never added leaves the event unchanged.
            View.GetSignData -= View_GetSignData;
            View.SaveSignData -= View_SaveSignData;
            base.UnsubscribeFromViewEvents();
        }


        /// <summary>
        /// Перекрытие метода, получения ключа запрашиваемого представления
        /// </summary>
        /// <param name="selectingViewEventArgs">Аргументы события выбора представления</param>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewEventArgs)
        {
            // Each relation ID handled here expects a specific runtime type in
            // selectingViewEventArgs.Current and casts it directly, so any other type throws
            // InvalidCastException; relation IDs not listed fall through to the base
            // implementation.
            switch (selectingViewEventArgs.RelationID)
            {
                case "CHECK_SUMS_BETWEEN_DOCUMENT":
                    // Current is the dictionary built in OnCheckOutsideKSCompleted:
                    // LINK_SAVED_FORM holds the saved form links and TMODE the check mode derived
                    // from the operation code.
                    SerializableDictionary<string> param = (SerializableDictionary<string>)selectingViewEventArgs.Current;
                    List<int> savedFormLink = (List<int>)param["LINK_SAVED_FORM"];
                    CheckKSMode tmode = (CheckKSMode)param["TMODE"];

                    // The links and the mode are packed into a dictionary identifier for the modal
                    // BaseDictionaryPresenter2, with TMODE carried in AdditionalParams rather than
                    // as a separate property.
                    var selectedIdentifier = new BaseDictionaryIdentifier2()
                    {
                        ObjectLinks = savedFormLink,
                        AdditionalParams = new SerializableDictionary<string, object> { { "TMODE", tmode } }
                    };
                    // The dialog opens in a modal frame with CancelPolicy.Break; its result is
                    // handled in OnValuesSelected, which switches on the same relation ID.
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), "CHECK_SUMS_BETWEEN_DOCUMENT",
                        selectedIdentifier, new FrameContext(Core.Views.Abstract.Frame.FrameType.ModalFrame)
                        {
                            CancelPolicy = CancelPolicy.Break,
                            FrameInfo = new FrameInfo { Text = "Проверка междокументных КС " }
                        });
                // Same shape as the between-document case, but Current comes from
                // OnCheckKSCompleted, and the key carries the inside-document relation ID and
                // caption.
                case "CHECK_SUMS_DOCUMENT_INSIDE":
                    var parameter = (SerializableDictionary<string>) selectingViewEventArgs.Current;
                    var link = (List<int>) parameter["LINK_SAVED_FORM"];
                    var mode = (CheckKSMode) parameter["TMODE"];

                    var identifier = new BaseDictionaryIdentifier2()
                    {
                        ObjectLinks = link,
                        AdditionalParams = new SerializableDictionary<string, object> {{"TMODE", mode}}
                    };
                    return new SelectablePresenterKey(typeof (BaseDictionaryPresenter2), "CHECK_SUMS_DOCUMENT_INSIDE",
                        identifier, new FrameContext(Core.Views.Abstract.Frame.FrameType.ModalFrame)
                        {
                            CancelPolicy = CancelPolicy.Break,
                            FrameInfo = new FrameInfo {Text = "Проверка внутридокументных КС "}
                        });
                case "PRINT_OPTIONS":
                    // printFormLink stays null unless one saved print form can be derived, and
                    // PrintOptionsIdentifier receives whatever value results, null included.
                    int? printFormLink = null;
                    // Current maps each task link to a '~'-separated string of saved form links;
                    // it is the result of GetPrintLinks passed on by OnPrintCompleted.
                    var valueSelectlngOptions = (SerializableDictionary<int, string>)selectingViewEventArgs.Current;

                    // With exactly one task the print form is taken straight from its string; with
                    // several, the Outcome data decides whether they share one form.
                    if (valueSelectlngOptions.Keys.Count == 1)
                    {//Если печатается 1 отчет, то присваиваем его форму печати переопределенной форме
                        var saveForm = valueSelectlngOptions.Values.First();
                        // A null entry means the single task has no saved form string at all, and
                        // printing stops with an exception instead of opening the dialog.
                        if (saveForm == null)
                        {
                            throw new Exception("Нет формы для печати");
                        }

                        // Example: "~15~15~" splits into "", "15", "15", ""; Distinct leaves "",
                        // "15"; the first non-empty entry "15" becomes print form link 15. A
                        // string of separators only leaves printFormLink null.
                        var saveFormsArray = saveForm.Split('~').ToList().Distinct();
                        var saveFormPrint = saveFormsArray.FirstOrDefault(v => !String.IsNullOrEmpty(v));

                        if (saveFormPrint != null)
                        {
                            // Convert.ToInt32 throws FormatException if the segment is not an
                            // integer.
                            printFormLink = Convert.ToInt32(saveFormPrint);
                        }
                    }
                    else
                    {//Когда печатается несколько отчетов разных форм, переопределенная форма труднодоступна 
                        //отчеты на печать выступают как одна пачка, поэтому выбираем первую сохраненную форму 
                        //среди печатаемых отчетов или вообще ни одну, если таковых нет.
                        String arrayTask = StringHelper.ToString(valueSelectlngOptions.Keys.ToList(), ',');

                        //есть загруженый Outcome с данными
                        if (SimpleModel.Outcome != null && SimpleModel.Outcome.Data != null)
                        {
                            // Rows of the first Outcome table whose LINK_TASK is in the arrayTask
                            // list are picked with a DataTable filter expression, and their
                            // distinct LINK_FORM values are collected; LINK_FORM is unboxed
                            // directly as int, so the column must hold Int32 values.
                            var forms =
                                SimpleModel.Outcome.Data.Tables[0].Select(String.Format("[{0}] IN ({1})", "LINK_TASK",
                                    arrayTask)).Select(dr => (int)dr["LINK_FORM"]).Distinct().ToList();

                            // A print form is preset only when every printed task belongs to a
                            // single form; zero or several forms leave printFormLink null.
                            if (forms.Count == 1)
                            {//если действительно все печатаемые отчеты относятся к 1й форме
                                // Keeps the tasks whose string has at least one non-empty segment,
                                // in the dictionary's enumeration order.
                                var listOfSavedForms = valueSelectlngOptions
                                                    .Where(d => d.Value.Split('~').Any(s => !string.IsNullOrEmpty(s)))
                                                    .ToList();

                                if (listOfSavedForms.Any())
                                {
                                    // The first non-empty segment of the first kept task becomes
                                    // the print form link; for {3: "~", 7: "21~22"} task 3 is
                                    // dropped and the link is 21.
                                    var saveFormsString = listOfSavedForms.First().Value.Split('~');
                                    printFormLink =
                                        Convert.ToInt32(saveFormsString.First(v => !String.IsNullOrEmpty(v)));
                                }
                            }
                        }
                    }
                    
                    // The print options dialog opens modally; its result returns to
                    // OnValuesSelected under PRINT_OPTIONS together with the same dictionary as
                    // Current.
                    return new SelectablePresenterKey(typeof(PrintOptionsPresenter), "PRINT_OPTIONS",
                        new PrintOptionsIdentifier(printFormLink), new FrameContext(Core.Views.Abstract.Frame.FrameType.ModalFrame)
                            {
                                CancelPolicy = CancelPolicy.Break,
                                FrameInfo = new FrameInfo { Text = "Настройки печати " }
                            });

                case "REPORT_EDS_INFO_MODEL":
                    // Current is the list of saved form links passed through by the EDS_INFO
                    // background step; this key is built without a FrameContext, unlike the other
                    // cases.
                    var savedFormLinks = (List<int>)selectingViewEventArgs.Current;
                    var model = new ReportEdsInfoIdentifier { SavedFormLinks = savedFormLinks };
                    return new SelectablePresenterKey(typeof(ReportEdsInfoPresenter), "REPORT_EDS_INFO_MODEL", model);
            }
            return base.GetSelectablePresenterKey(selectingViewEventArgs);
        }

        /// <summary>
        /// Перекрытие метода окончания выбора значения справочника
        /// </summary>
        /// <param name="sender">Инициировавший событие представления</param>
        /// <param name="selectedValues">Выбранные значения из справочника</param>
        /// <param name="modifyingContext">Выбранные значения из справочника</param>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // RelationID tells which dialog closed; selectedValues is cast to a list of
            // string-keyed dictionaries, where element 0 holds the user's selection and element 1
            // holds the check options.
            switch (modifyingContext.RelationID)
            {
                case "CHECK_SUMS_DOCUMENT_INSIDE":
                    // Keys of the first dictionary are the selected entries as strings, converted
                    // to int; keys "4" and "9" give [4, 9]. A key that is not numeric throws
                    // FormatException.
                    List<int> localLink = ((List<SerializableDictionary<string>>)selectedValues)[0].Keys.Select(l => Convert.ToInt32(l)).ToList();

                    // The saved form links come back from modifyingContext.Current, the dictionary
                    // sent with the request in OnCheckKSCompleted.
                    var localRequest = (SerializableDictionary<string>) modifyingContext.Current;
                    var link = (List<int>) localRequest["LINK_SAVED_FORM"];

                    // Mode defaults to OnlyArithmetical and rules to an empty list when the second
                    // dictionary has no CHECK or RULES entry.
                    var mode = CheckKSMode.OnlyArithmetical;
                    var rules = new List<int>();
                    if (((List<SerializableDictionary<string>>)selectedValues)[1].ContainsKey("CHECK"))
                    {
                        // CHECK is unboxed as byte before the enum conversion, so it must be
                        // stored as a boxed byte; any other boxed numeric type throws
                        // InvalidCastException.
                        mode = (CheckKSMode)(byte) ((List<SerializableDictionary<string>>)selectedValues)[1]["CHECK"];
                    }

                    if (((List<SerializableDictionary<string>>) selectedValues)[1].ContainsKey("RULES"))
                    {
                        rules = (List<int>) ((List<SerializableDictionary<string>>) selectedValues)[1]["RULES"];
                    }

                    // Runs the inside-document check with an empty list as the fourth argument and
                    // the TaskList protocol type.
                    ReportCalculationsPresenter.CheckInsideKS(this, link, localLink, new List<int>(), rules, mode,
                                               KSProtocolType.TaskList);
                    break;
                case "CHECK_SUMS_BETWEEN_DOCUMENT":
                    // Unlike the inside case, the saved form links are read from the dialog's
                    // second dictionary, not from modifyingContext.Current.
                    List<int> localLinks = ((List<SerializableDictionary<string>>)selectedValues)[0].Keys.Select(l => Convert.ToInt32(l)).ToList();

                    var links = (List<int>)((List<SerializableDictionary<string>>)selectedValues)[1]["LINK_SAVED_FORM"];

                    var modes = CheckKSMode.OnlyArithmetical;
                    var rulesList = new List<int>();
                    if (((List<SerializableDictionary<string>>)selectedValues)[1].ContainsKey("CHECK"))
                    {
                        // Same byte unboxing rule as in the inside-document case.
                        modes = (CheckKSMode)(byte)((List<SerializableDictionary<string>>)selectedValues)[1]["CHECK"];
                    }

                    if (((List<SerializableDictionary<string>>)selectedValues)[1].ContainsKey("RULES"))
                    {
                        rulesList = (List<int>)((List<SerializableDictionary<string>>)selectedValues)[1]["RULES"];
                    }

                    ReportCalculationsPresenter.CheckOutsideKS(this, links, localLinks, rulesList, modes);
                    break;
                case "PRINT_OPTIONS":
                    // The first returned dictionary holds the print options: DATA is a DataTable
                    // of settings, and TEMPLATE and LINK_PRINT_FORM may be absent.
                    SerializableDictionary<string> values = ((List<SerializableDictionary<string>>)selectedValues)[0];
                    var table = (DataTable) values["DATA"];

                    // Current is the task-to-saved-forms map that OnPrintCompleted sent with the
                    // PRINT_OPTIONS request.
                    var dict = (SerializableDictionary<int, string>)modifyingContext.Current;

                    // A two-column table of task and saved form links is built, and the schema is
                    // applied to the empty table before any row is created.
                    var tables = new DataTable();
                    var schema = new TableEntitySchema("Table");
                    schema.Add(new EntitySchemaElement("LINK_TASK", typeof (int)));
                    schema.Add(new EntitySchemaElement("LINK_SAVED_FORM", typeof(Int32)));
                    SvodEntitySchema.ApplyEntitySchema(tables, schema);

                    // Each task gives one row per '~' segment; 5 mapped to "12~~15" gives rows (5,
                    // 12), (5, DBNull), (5, 15), so empty segments become rows with a null saved
                    // form.
                    foreach (var dictElement in dict)
                    {
                        int link_task = dictElement.Key;
                        String[] save_forms = dictElement.Value.Split('~');

                        foreach (var save_form in save_forms)
                        {
                            var row = tables.NewRow();
                            row["LINK_TASK"] = link_task;
                            row["LINK_SAVED_FORM"] = String.IsNullOrEmpty(save_form) ? DBNull.Value : (object) Convert.ToInt32(save_form);
                            tables.Rows.Add(row);
                        }
                    }

                    //данные о печатаемых отчетах
                    var printReports = new PrintReportEventArgs(SimpleModel)
                                           {
                                               PrintOptions = table,
                                               PrintReports = tables
                                           };

                    //если в параметрах установлен шаблон печати, то отправляем его вместе с запросом
                    if (values.ContainsKey("TEMPLATE"))
                    {
                        // TEMPLATE and LINK_PRINT_FORM override the print request only when the
                        // dialog returned them; the link is converted with Convert.ToInt32.
                        printReports.Override.TemplateName = values["TEMPLATE"].ToString();
                    }

                    //если в параметрах есть связанная форма печати, то выставляем ее в запросе
                    if (values.ContainsKey("LINK_PRINT_FORM"))
                    {
                        printReports.Override.PrintFormLink = Convert.ToInt32(values["LINK_PRINT_FORM"]);
                    }

                    // A view implementing IWebPrintableView adds its options before the base print
                    // call and receives the result with the dialog values after it; other views
                    // only go through OnBasePrintReport.
                    var view = View as IWebPrintableView;
                    if(view != null) view.SetAdditionalPrintOptions(printReports);
                    base.OnBasePrintReport(View, printReports);
                    if (view != null) view.SetPrintResult(printReports, values);
                    break;
            }
        }

        #endregion

        #region Обработка операций групповой работы

        /// <summary>
        /// Обработка операций с группой объектов справочника
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="args">Аргументы</param>
        public override void OnGroupOperation(IBaseDictionaryView2 sender, ObjectGroupOperationEventArgs args)
        {
            // OPEN_REPORT returns before any caption or background command is set up, because
            // OpenReport runs its own optional background step.
            if (args.OperationCode == "OPEN_REPORT")
            {
                OpenReport(args);
                return;
            }

            // Operation codes not listed keep an empty caption and still run the background
            // command; OnGroupOperationBackground then leaves a null result, and
            // BeginGroupOperationCompleted has no case for them.
            var caption = string.Empty;
            switch (args.OperationCode)
            {
                case "SIGN": caption = "Подпись отчетов..."; break;
                case "UNSIGN": caption = "Снятие подписи..."; break;
                case "SIGN_LIST": caption = "Получение листа согласования..."; break;
                case "CHECK_SUMS_DOCUMENT_INSIDE":
                case "CHECK2":
                case "CHECK3":
                case "CHECK_INSIDE_FORMULA": caption = "Проверка внутридокументных КС..."; break;
                case "PRINT": caption = "Печать отчетов..."; break;
                case "CHECK_SUMS_BETWEEN_DOCUMENT":
                case "CHECK4":
                case "CHECK5":
                case "CHECK_OUTSIDE_FORMULA": caption = "Проверка междокументных КС..."; break;
                case "EDS_INFO": caption = "Информация о подписи..."; break;
            }
            // args is captured by both callbacks, so its operation code routes both the background
            // work and the completion; failures go to ErrorHelper to be shown and logged.
            BeginBackgroundCommand(caption,
                                   new BackgroundHandlerInViewContextBuilder(
                                       (IBackgroundHandler bgHandler, out Object result, Object[] parameters) =>
                                           OnGroupOperationBackground(args, bgHandler, out result, parameters)).
                                       OnCompleted((s5, e5) => BeginGroupOperationCompleted(args.OperationCode, s5 as IBackgroundHandler)).
                                       OnTerminate(s4 => false).
                                       OnFailed((s3, e3) => ErrorHelper.ShowAndLogError(e3.Message, e3)));
        }

        /// <summary>
        /// Opens the report for the first object link, and when asked, first moves the saved form
        /// to the checking status in the background.
        /// </summary>
        private void OpenReport(ObjectGroupOperationEventArgs args)
        {
            SvodSaveResult saveResult = null;
            // CHANGE_STATUS and LINK_BUDGET_HIERARCHY are read only when Additional is a
            // string-to-object dictionary; otherwise no status change is made and the hierarchy
            // link is 0.
            var changeStatus = args.Additional as SerializableDictionary<string, object> != null && 
                               ((SerializableDictionary<string, object>)args.Additional).ContainsKey("CHANGE_STATUS") &&
                               Convert.ToBoolean(((SerializableDictionary<string, object>)args.Additional)["CHANGE_STATUS"]);
            var budgetHierarchyLink = args.Additional as SerializableDictionary<string, object> != null && ((SerializableDictionary<string, object>)args.Additional).ContainsKey("LINK_BUDGET_HIERARCHY") ? Convert.ToInt32(((SerializableDictionary<string, object>)args.Additional)["LINK_BUDGET_HIERARCHY"]) : 0;
            // Only the first selected link is used; the rest of ObjectLinks is ignored.
            var savedFormLink = args.ObjectLinks[0];
            var openReportArgs = new OpenReportEventArgs2(SimpleModel)
                                     {
                                         SavedFormLink = savedFormLink,
                                         ViewState = new ReportFilterViewState { BudgetHierarchyLink = budgetHierarchyLink }
                                     };
            if (changeStatus)
            {
                BeginBackgroundCommand("Смена статуса отчета...", new BackgroundHandlerInViewContextBuilder(
                                       (IBackgroundHandler bgHandler, out Object result, Object[] parameters) =>
                                           {
                                               // The saved form description is reloaded, given the
                                               // checking status found among SimpleModel.Statuses,
                                               // and saved; saveResult reaches the completion
                                               // callback through the closure.
                                               DataRow savedFormRow = LoadDataModel.GetSavedFormDescription(DataSource, savedFormLink, null);
                                               var savedForm = new SavedForm(savedFormRow);
                                               savedForm.SavedFormStatusLink = SavedFormStatusUtils.GetCheckingSavedFormStatusLink(SimpleModel.Statuses);
                                               saveResult = SaveDataModel.SaveSavedFormStatuses(DataSource, new List<SavedForm> { savedForm });
                                               result = null;
                                               return true;
                                           }).
                                       OnCompleted((s2, e2) =>
                                           {
                                               // The report opens only when ErrorID is 0; any other
                                               // result goes to the view cast as
                                               // IDataActualizationView, and a null result does
                                               // nothing.
                                               if (saveResult != null)
                                               {
                                                   if (saveResult.ErrorID == 0)
                                                   {
                                                       ReportTaskListPresenter.OnOpenReport2(openReportArgs);
                                                       return;
                                                   }

                                                   ((IDataActualizationView)View).OnOutcomeSaved(saveResult);
                                               }
                                           }).
                                       OnFailed((s3, e3) => ErrorHelper.ShowAndLogError(e3.Message, e3)));
                // Returning here keeps the report from opening before the status save has finished
                // and succeeded.
                return;
            }

            // Without CHANGE_STATUS the report opens at once on the calling thread.
            ReportTaskListPresenter.OnOpenReport2(openReportArgs);
        }

        /// <summary>
        /// Обработка события выполнения операции проверки на междокументность завершения работы фонового обработчика
        /// </summary>
        /// <param name="links">Ключи сохраненных форм</param>
        /// <param name="operationCode">Тип проверки на междокументность</param>
        private void OnCheckOutsideKSCompleted(List<int> links, string operationCode)
        {
            // A null or empty link list shows an error box and stops without opening the check
            // dialog.
            if (links == null || links.Count == 0)
            {
                ChooseBox.Show(ReportTaskListViewLogic.GetMessage(ReportTaskListViewLogic.OperationType.CheckKSOutsideNotProvided), "Внимание",
                               ChooseBoxButtons.OK, ChooseIcons.Error);
                return;
            }

            // CHECK4 gives AllRules, CHECK5 OnlyLogical, CHECK_OUTSIDE_FORMULA OnlyBudgetRules;
            // CHECK_SUMS_BETWEEN_DOCUMENT keeps the OnlyArithmetical default.
            CheckKSMode mode = CheckKSMode.OnlyArithmetical;
            switch (operationCode)
            {
                case "CHECK4":
                    mode = CheckKSMode.AllRules;
                    break;
                case "CHECK5":
                    mode = CheckKSMode.OnlyLogical;
                    break;
                case "CHECK_OUTSIDE_FORMULA":
                    mode = CheckKSMode.OnlyBudgetRules;
                    break;
            }

            // The request's Current carries LINK_SAVED_FORM and TMODE, the keys
            // GetSelectablePresenterKey reads for this relation ID.
            var args = new SelectingViewEventArgs(SimpleModel, "CHECK_SUMS_BETWEEN_DOCUMENT", new SerializableDictionary<string> { { "LINK_SAVED_FORM", links }, { "TMODE", mode } });
            OnValuesSelecting(args);
        }

        /// <summary>
        /// Обработка события выполнения операции проверки на внутридокументность завершения работы фонового обработчика
        /// </summary>
        /// <param name="links">Ключи сохраненных форм</param>
        /// <param name="operationCode">Тип внутридокументной проверки</param>
        private void OnCheckKSCompleted(List<int> links, string operationCode)
        {
            if (links == null || links.Count == 0)
            {
                ChooseBox.Show(ReportTaskListViewLogic.GetMessage(ReportTaskListViewLogic.OperationType.CheckKSNotProvided), "Внимание",
                               ChooseBoxButtons.OK, ChooseIcons.Error);
                return;
            }

            // CHECK2 gives AllRules, CHECK3 OnlyLogical, CHECK_INSIDE_FORMULA OnlyBudgetRules;
            // CHECK_SUMS_DOCUMENT_INSIDE keeps OnlyArithmetical.
            CheckKSMode mode = CheckKSMode.OnlyArithmetical;
            switch (operationCode)
            {
                case "CHECK2":
                    mode = CheckKSMode.AllRules;
                    break;
                case "CHECK3":
                    mode = CheckKSMode.OnlyLogical;
                    break;
                case "CHECK_INSIDE_FORMULA":
                    mode = CheckKSMode.OnlyBudgetRules;
                    break;
            }
            // Unlike the between-document request, which is built on SimpleModel, this one uses
            // View.OutcomeInfo as its source object.
            var outcomeInfo = View.OutcomeInfo;
            var args = new SelectingViewEventArgs(outcomeInfo, "CHECK_SUMS_DOCUMENT_INSIDE", new SerializableDictionary<string>{{"LINK_SAVED_FORM", links}, {"TMODE", mode}});
            OnValuesSelecting(args);
        }

        /// <summary>
        /// Shows an error when the PRINT background step produced no map, otherwise requests the
        /// print options dialog with the task-to-saved-forms map.
        /// </summary>
        private void OnPrintCompleted(SerializableDictionary<int, string> dict)
        {
            if(dict == null || dict.Count == 0)
            {
                ChooseBox.Show(ReportTaskListViewLogic.GetMessage(ReportTaskListViewLogic.OperationType.PrintNotProvided), "Внимание",
                               ChooseBoxButtons.OK, ChooseIcons.Error);
                return;
            }
            OnValuesSelecting(new SelectingViewEventArgs(SimpleModel, "PRINT_OPTIONS", dict));
        }

        /// <summary>
        /// Loads the certificates for the signed saved forms in the background and hands them to
        /// the view; View_GetSignData and View_SaveSignData handle the view's GetSignData and
        /// SaveSignData events.
        /// </summary>
        private void OnEdsSign(List<int> saveFormLinks)
        {
            List<SerializableDictionary<string>> getSertificatsResult = null;
            BeginBackgroundCommand("Получение сертификатов...",
                new BackgroundHandlerInViewContextBuilder((IBackgroundHandler bgHandler, out Object result, Object[] arguments) =>
                {
                    result = null;
                    getSertificatsResult = ReportTaskListModel.GetSertificates(DataSource, saveFormLinks);
                    return true;
                }).OnCompleted((s2, e2) =>
                {
                    // When GetSertificates returns null the view is not called and signing goes no
                    // further here.
                    if (getSertificatsResult != null)
                    {
                        View.AfterGetCertificates(getSertificatsResult);
                    }
                }));
        }

        /// <summary>
        /// Процесс запуска фонового выполнения операции
        /// </summary>
        /// <param name="args">Аргументы групповой операции</param>
        /// <param name="bgHandler">Фоновый обработчик</param>
        /// <param name="result">Результат выполнения операции</param>
        /// <param name="parameters">Параметры</param>
        /// <returns>Результат выполнения операции(true - успешно, false - с ошибкой)</returns>
        private bool OnGroupOperationBackground(ObjectGroupOperationEventArgs args, IBackgroundHandler bgHandler, out Object result, Object[] parameters)
        {
            // Always returns true; result stays null for UNSIGN and for codes not listed, so their
            // completion has nothing to read.
            result = null;
            switch (args.OperationCode)
            {
                case "SIGN":
                    // The SIGN result is read in BeginGroupOperationCompleted as a dictionary with
                    // SP_RESULT and LINK_SAVED_FORM entries.
                    result = SimpleModel.SignReports(args.ObjectLinks);
                    break;
                case "UNSIGN":
                    SimpleModel.UnsignReports(args.ObjectLinks);
                    break;
                case "CHECK_SUMS_DOCUMENT_INSIDE":
                case "CHECK2":
                case "CHECK3":
                case "CHECK_SUMS_BETWEEN_DOCUMENT":
                case "CHECK4":
                case "CHECK5":
                case "CHECK_INSIDE_FORMULA":
                case "CHECK_OUTSIDE_FORMULA":
                    // All eight check codes share one call; the split into inside and between
                    // checks and the choice of mode happen in the completion step.
                    result = SimpleModel.GetCheckKSLinks(args.ObjectLinks);
                    break;
                case "SIGN_LIST":
                    result = LoadDataModel.GetSignList(DataSource, args.ObjectLinks);
                    break;
                case "PRINT":
                    result = SimpleModel.GetPrintLinks(args.ObjectLinks);
                    break;
                case "EDS_INFO":
                    // EDS_INFO does no background work; the links are passed straight through to
                    // the completion step.
                    result = args.ObjectLinks;
                    break;
            }
            return true;
        }


        /// <summary>
        /// Завершение работы фонового обработчика
        /// </summary>
        /// <param name="operationType">Код групповой операции</param>
        /// <param name="s5">Фоновый обработчик</param>
        private void BeginGroupOperationCompleted(string operationType, IBackgroundHandler s5)
        {
            // s5 is null when the completed sender is not an IBackgroundHandler, and the result is
            // then dropped.
            if (s5 == null)
                return;

            switch (operationType)
            {
                case "CHECK_SUMS_DOCUMENT_INSIDE":
                case "CHECK2":
                case "CHECK3":
                case "CHECK_INSIDE_FORMULA":
                    // The as cast yields null for a result of any other type, and the following
                    // handler treats null like an empty list by showing an error.
                    List<int> linkList1 = s5.Result as List<int>;
                    OnCheckKSCompleted(linkList1, operationType);
                    break;
                case "CHECK_SUMS_BETWEEN_DOCUMENT":
                case "CHECK4":
                case "CHECK5":
                case "CHECK_OUTSIDE_FORMULA":
                    List<int> linkList2 = s5.Result as List<int>;
                    OnCheckOutsideKSCompleted(linkList2, operationType);
                    break;
                case "SIGN":
                    var resultDict = s5.Result as SerializableDictionary<string, object>;
                    if (resultDict != null)
                    {
                        // Logic errors from signing are shown only when the save result carries a
                        // report output table.
                        var saveResult = resultDict["SP_RESULT"] as SvodSaveResult;
                        if (saveResult != null && saveResult.ReportOutputTable != null)
                        {
                            View.ShowLogicErrors(saveResult);
                        }

                        var savedFormLinks = resultDict["LINK_SAVED_FORM"] as List<int>;
                        // With EDS enabled and signed links returned, the EDS flow starts and
                        // break skips the reload; otherwise the list reloads right away.
                        if (savedFormLinks != null && savedFormLinks.Count > 0 && SimpleModel.Settings.UseEDS)
                        {
                            OnEdsSign(savedFormLinks);
                            break;
                        }
                    }
                    BeginReload();
                    break;
                case "SIGN_LIST":
                    // The approval list arrives as a StringBuilder and is shown through the view
                    // cast as IShowProtocol; any other result shows nothing.
                    StringBuilder content = s5.Result as StringBuilder;
                    if (content != null)
                        ((IShowProtocol)View).ShowProtocol(content.ToString());
                    break;
                case "PRINT":
                    var printDataDict = s5.Result as SerializableDictionary<int, string>;
                    OnPrintCompleted(printDataDict);
                    break;
                case "EDS_INFO":
                    var savedForms = s5.Result as List<int>;
                    // The links pass through GetSelectablePresenterKey under REPORT_EDS_INFO_MODEL
                    // to open the signature info presenter.
                    var args = new SelectingViewEventArgs(SimpleModel, "REPORT_EDS_INFO_MODEL", savedForms);
                    OnValuesSelecting(args);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Обработка события подписи модели
        /// </summary>
        /// <param name="sender">Отправитель - представление получения данных для подписи</param>
        /// <param name="args">Аргументры</param>
        private void View_GetSignData(IReportTaskListCheckView2 sender, GetSignDataEventArgs args)
        {
            // data is filled by the background lambda and handed to the view on completion without
            // a null check.
            List<SerializableDictionary<string>> data = null;
            BeginBackgroundCommand("Получение данных для подписывания...",
                new BackgroundHandlerInViewContextBuilder(
                    (IBackgroundHandler bgHandler, out Object result, Object[] arguments) =>
                    {
                        result = null;
                        data = EdsModel.GetSignData(DataSource, args.SaveFormLinks);
                        return true;
                    }).OnCompleted((s2, e2) => View.AfterGetSignData(data)));
        }

        /// <summary>
        /// Обработка события сохранения данных подписанной модели
        /// </summary>
        /// <param name="sender">Отправитель - представление получения данных для подписи</param>
        /// <param name="args">Аргументры</param>
        private void View_SaveSignData(IReportTaskListCheckView2 sender, SaveSignDataEventArgs args)
        {
            // The reload depends only on a non-null result object, since ErrorID is not read here.
            SvodSaveResult saveResult = null;
            BeginBackgroundCommand("Сохранение подписанных данных...",
                new BackgroundHandlerInViewContextBuilder(
                    (IBackgroundHandler bgHandler, out Object result, Object[] arguments) =>
                    {
                        result = null;
                        saveResult = EdsModel.SaveSignData(DataSource, args.Data);
                        return true;
                    }).OnCompleted((s2, e2) =>
                    {
                        if (saveResult != null)
                        {
                            // если сохранение прошло успешно, инициирует процесс обновления предствления
                            BeginReload();
                        }
                    }));
        }
    }
}
