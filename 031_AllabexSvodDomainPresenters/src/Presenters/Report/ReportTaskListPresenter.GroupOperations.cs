/*
 * Runs the report task list's group operations, single-form operations and rights loading as
 * background commands. For a group operation, the operation code passes through three switches.
 * The first picks the progress caption or opens another view at once. The second runs in the
 * background to gather report links or do the work. The third runs on completion and hands the
 * result to a matching handler. Most handlers warn when the result is null or empty; otherwise
 * they open a follow-up view through OnValuesSelecting or a resolved presenter. The navigation
 * presenter is frozen before each command and unfrozen by that command's later callbacks.
 */
using System;
using System.Collections.Generic;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainModels.SavedForm;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.Export;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.Import;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainObjects.SaveResults;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.Export;
using Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.Import;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.EOD;
using Allabex.Svod.Views.UI.Report;

namespace Allabex.Svod.DomainPresenters.Presenters.Report
{
    public partial class ReportTaskListPresenter : BaseSvodSimplePresenter<IReportTaskListView, ReportTaskListModel>
    {
        /// <summary>
        /// Handles a group operation chosen in the view for the rows in args.ObjectLinks. The first
        /// switch compares the code exactly, while the background and completion switches compare
        /// its upper-cased form. A code known only to the later switches, such as SET_338 or
        /// EDS_GET_SERT, therefore runs with an empty progress caption.
        /// </summary>
        public void OnGroupOperation(IReportTaskListView sender, ObjectGroupOperationEventArgs args)
        {
            // The caption stays empty for any code not listed below that does not start with
            // STATUS_.
            var message = string.Empty;
            // Set only for RESTORE, which opens the view's group operation state here. The failure
            // callback reads it so that the before and after calls stay paired when the restore
            // fails.
            var isGroupOperationManualStart = false;
            switch (args.OperationCode)
            {
                case "PRINT":
                case "PRINT_PREVIEW":
                    message = "Печать отчетов...";
                    break;
                case "EXPORT":
                    message = "Экспорт отчетов...";
                    break;
                case "CALCULATE_KS_INSIDE":
                    message = "Расчет итогов...";
                    break;
                case "CHECK_SUMS_DOCUMENT_INSIDE":
                case "CHECK2":
                case "CHECK3":
                case "CHECK_INSIDE_FORMULA":
                    message = "Проверка внутридокументных КС...";
                    break;
                case "CHECK_SUMS_BETWEEN_DOCUMENT":
                case "CHECK4":
                case "CHECK5":
                case "CHECK_OUTSIDE_FORMULA":
                    message = "Проверка междокументных КС...";
                    break;
                case "AUTOFILL":
                case "CREATE_AND_AUTOFILL":
                    message = "Автозаполнение...";
                    break;
                case "CONSOLIDATION":
                    message = "Консолидация...";
                    break;
                case "DELETE_REPORTS_FROM_LIST":
                case "DELETE_REPORTS_FROM_RECYCLE":
                    message = "Удаление отчетов...";
                    break;
                case "EDS_SIGN":
                    message = "Получение сертификатов...";
                    break;
                case "EDS_INFO":
                    message = "Информация о подписи...";
                    break;
                case "EDS_UNSIGN":
                    message = "Снятие подписи...";
                    break;
                // RESTORE is the only code that calls View.BeforeGroupOperation in this switch.
                // OnRestoreCompleted calls View.AfterGroupOperation when there is nothing to
                // restore.
                case "RESTORE":
                    message = "Восстановление отчетов...";
                    View.BeforeGroupOperation();
                    isGroupOperationManualStart = true;
                    break;
                case "EXPORT_TO_WEB":
                    message = "Экспорт в Свод-веб...";
                    break;
                case "EXPORT_TO_BARS":
                    message = "Экспорт в ЕИАС МФ РФ...";
                    break;
                case "ROUTE_SIGN_LIST":
                    message = "Получение листа согласования...";
                    break;
                case "EXPORT_TO_86N":
                    message = "Передача отчетов 86Н...";
                    break;
                // This code, EXPORT_TO_EAIS_PROTOCOL and SVOD_FILES hand the selected links to
                // OnValuesSelecting and return at once. No background command starts, and the
                // navigation presenter is never frozen for them.
                case "EXPORT_TO_86N_PROTOCOL":
                    OnValuesSelecting(new SelectingViewEventArgs(SimpleModel, "ID_SHOW_86_N_PROTOCOLS", args.ObjectLinks));
                    return;
                case "EXPORT_TO_EAIS_PROTOCOL":
                    OnValuesSelecting(new SelectingViewEventArgs(SimpleModel, "ID_SHOW_EIAS_PROTOCOLS", args.ObjectLinks));
                    return;
                case "SVOD_FILES":
                    OnValuesSelecting(new SelectingViewEventArgs(SimpleModel, "ID_SAVED_FORM_FILE_LIST", args.ObjectLinks));
                    return;
                case "RESVOD":
                    message = "Перерасчет свода...";
                    break;

                case "SHOW_COMMENTS":
                    message = "Получение комментариев к отчетам...";
                    break;

                // Resolves and opens FinControlImportPresenter for the model's date without a
                // background command. The selected links are not used.
                case "IMPORT_FINCONTROL":
                    var identifier = new FinControlImportIdentifier { Date = SimpleModel.Date };
                    var presenter = this.ResolveSimplePresenter<FinControlImportPresenter>(identifier);
                    presenter.BeginOpen();
                    return;

                case "SHOW_FILES":
                    message = "Получение списка файлов...";
                    break;

                case "TEST_CALC_RESULTS":
                    message = "Тестирование расчета итогов...";
                    break;

                // Status buttons use codes with the STATUS_ prefix, matched ignoring case. Any
                // other unknown code keeps the empty caption and still reaches the background
                // command, whose switch then returns null.
                default:
                    // кнопка смены статуса
                    if (args.OperationCode.StartsWith("STATUS_", StringComparison.InvariantCultureIgnoreCase))
                    {
                        message = "Смена статуса...";
                    }
                    break;
            }

            // Frozen before the command starts; the OnTerminate callback below unfreezes it.
            TryFreezeNavigationPresenter();

            // The builder's delegate is the background step. Its return value becomes the result
            // that the OnCompleted callback reads with e.GetResult.
            BeginBackgroundCommand(message,
                new BackgroundHandlerInViewContextBuilder(delegate
                {
                    // Because of the upper-casing, "print" gets an empty caption from the first
                    // switch but still runs the print branch here and in the completion switch.
                    switch (args.OperationCode.ToUpper())
                    {
                        case "PRINT":
                        case "PRINT_PREVIEW":
                            // The completion step casts this result to SerializableDictionary<int,
                            // string> and passes it to OnPrintCompleted.
                            return new SavedFormPrintOptionsPresenter(DataSource)
                                .GetPrintLinksAndNames(args.ObjectLinks, args.OperationCode);
                        case "EXPORT":
                            // Assigns a shared static default on TableExpressionFunctionProvider
                            // before exporting. The assignment is not reset afterwards, so it
                            // stays in effect for later users of that provider.
                            TableExpressionFunctionProvider.DefaultFunction = SvodFunctionProvider.ProvideExpression;
                            // The list of ints returned here goes to OnExportCompleted, which
                            // calls ExportReports with it, or warns if it is null or empty.
                            return SavedFormExportPresenter2.Export(args.ObjectLinks, DataSource, SimpleModel.TmpTable);
                        // Recalculation and total calculation only gather the selected report
                        // links here. The calculation itself starts in OnReSvodCompleted or
                        // OnCalculateResultsCompleted.
                        case "RESVOD":
                        case "CALCULATE_KS_INSIDE":
                            return GetSelectedReportLinks(args.ObjectLinks);
                        // The check, autofill and consolidation codes also only collect links
                        // here. The completion step chooses the check mode or the view to open.
                        case "CHECK_SUMS_DOCUMENT_INSIDE":
                        case "CHECK2":
                        case "CHECK3":
                        case "CHECK_INSIDE_FORMULA":
                        case "CHECK_SUMS_BETWEEN_DOCUMENT":
                        case "CHECK4":
                        case "CHECK5":
                        case "CHECK_OUTSIDE_FORMULA":
                        case "AUTOFILL":
                        case "CREATE_AND_AUTOFILL":
                        case "CONSOLIDATION":
                            return GetSelectedReportLinks(args.ObjectLinks);
                        case "DELETE_REPORTS_FROM_LIST":
                        case "DELETE_REPORTS_FROM_RECYCLE":
                            // Deletion of the reports runs here. The result must be a dictionary
                            // with TASKS, VERSIONS and SAVED_FORM_LINKS keys, which
                            // OnDeleteReportsCompleted reads by indexer.
                            return new ReportDeletePresenter(DataSource).DeleteReports(args.ObjectLinks, args.OperationCode);
                        // EDS_GET_SERT, EDS_GET_SIGN_DATA and EDS_SAVE_SIGN_DATA collect links
                        // like the other EDS codes, but OnEdsCompleted does nothing further for
                        // them.
                        case "EDS_GET_SERT":
                        case "EDS_GET_SIGN_DATA":
                        case "EDS_SAVE_SIGN_DATA":
                        case "EDS_SIGN":
                        case "EDS_INFO":
                        case "EDS_UNSIGN":
                            return GetSelectedReportLinks(args.ObjectLinks);
                        case "RESTORE":
                            // The result is read as a dictionary whose VERSIONS entry decides, in
                            // OnRestoreCompleted, whether saving begins.
                            return new SavedFormRestoreListPresenter(DataSource)
                                .GetRestoreVersionsAndTasksListPresenter(args.ObjectLinks);

                        case "EXPORT_TO_WEB":
                            {
                                return GetSelectSavedFormLinks(DataSource, args.ObjectLinks);
                            }
                            ;
                        case "EXPORT_TO_BARS":
                            {
                                // BARS export gathers its saved forms through its own presenter
                                // rather than GetSelectSavedFormLinks, but shares the completion
                                // handler with the web and 86N exports.
                                return new ExportReportToBarsPresenter(DataSource).GetSavedForm(args.ObjectLinks);
                            }
                            ;
                        // Opens the route sign list view straight from the background step and
                        // returns null, so the completion switch has nothing left to do for this
                        // code.
                        case "ROUTE_SIGN_LIST":
                            {
                                var identifier = new RouteListReportIdentifier();
                                identifier.TaskLinks = args.ObjectLinks;
                                var presenter = DomainProvider.ResolvePresenter<RouteListReportPresenter>(DataSource, identifier);
                                presenter.BeginOpen();
                                return null;
                            }
                            ;
                        case "SHOW_COMMENTS":
                            return new ShowCommentsPresenter(DataSource).GetSavedForms(args.ObjectLinks, args.OperationCode);

                        // EXPORT_TO_86N uses the same link selection as EXPORT_TO_WEB.
                        // OnExportReportsToWebCompleted later tells them apart by mapping the code
                        // to a direction.
                        case "EXPORT_TO_86N":
                            {
                                return GetSelectSavedFormLinks(DataSource, args.ObjectLinks);
                            }
                            ;
                        case "SET_338":
                            {
                                return GetSelectSavedFormLinks(DataSource, args.ObjectLinks);
                            }
                            ;
                        case "OUT_DOC_FORM":
                            {
                                return GetSelectSavedFormLinks(DataSource, args.ObjectLinks);
                            }
                            ;
                        case "IN_DOC_FORM":
                            {
                                return GetSelectSavedFormLinks(DataSource, args.ObjectLinks);
                            }
                            ;
                        case "SHOW_FILES":
                            {
                                // The selected rows are not used here: a new empty list of ints is
                                // passed to the resolved integration links service.
                                return DomainProvider.Resolve<IIntegrationLinksService>().GetLinks(DataSource, new List<int>());
                            }

                        case "TEST_CALC_RESULTS":
                            {
                                return GetSelectSavedFormLinks(DataSource, args.ObjectLinks);
                            }
                            ;

                        // Status codes run the status change for the selected links. Any other
                        // code breaks out of the switch, and the delegate returns null.
                        default:
                            {
                                // кнопка смены статуса
                                if (args.OperationCode.StartsWith("STATUS_", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    return new ReportTaskListPresenter2(DataSource).ChangeTaskStatus(args.OperationCode, args.ObjectLinks);
                                }

                                break;
                            }
                            ;
                    }
                    // Codes not matched above reach the completion step with a null result.
                    return null;
                })
                    .OnCompleted((s, e) =>
                    {
                        // Dispatches on the upper-cased code again. Each branch reads the result
                        // as the type its background branch returns, so the two switches must be
                        // changed together.
                        switch (args.OperationCode.ToUpper())
                        {
                            case "PRINT":
                            case "PRINT_PREVIEW":
                                // Unlike the other branches, this one uses a direct cast, which
                                // throws InvalidCastException if the result has another type.
                                OnPrintCompleted(args.OperationCode, (SerializableDictionary<int, string>)e.GetResult());
                                break;
                            case "EXPORT":
                                OnExportCompleted(e.GetResult<List<int>>());
                                break;
                            case "CALCULATE_KS_INSIDE":
                                // The true value is passed on as the checkKs argument of
                                // CalculateResults.
                                OnCalculateResultsCompleted(e.GetResult<List<int>>(), true);
                                break;
                            case "CHECK_SUMS_DOCUMENT_INSIDE":
                            case "CHECK2":
                            case "CHECK3":
                            case "CHECK_INSIDE_FORMULA":
                                OnCheckKSCompleted(e.GetResult<List<int>>(), args.OperationCode);
                                break;
                            case "CHECK_SUMS_BETWEEN_DOCUMENT":
                            case "CHECK4":
                            case "CHECK5":
                            case "CHECK_OUTSIDE_FORMULA":
                                OnCheckOutsideKSCompleted(e.GetResult<List<int>>(), args.OperationCode);
                                break;
                            case "AUTOFILL":
                                OnAutoFillCompleted(e.GetResult<List<int>>());
                                break;
                            case "CREATE_AND_AUTOFILL":
                                OnCreateAndAutofillCompleted(e.GetResult<List<int>>());
                                break;

                            case "CONSOLIDATION":
                                OnConsolidationCompleted(e.GetResult<List<int>>());
                                break;
                            case "DELETE_REPORTS_FROM_LIST":
                            case "DELETE_REPORTS_FROM_RECYCLE":
                                // Delete and restore read a dictionary of string to int lists
                                // rather than a plain list.
                                OnDeleteReportsCompleted(e.GetResult<Dictionary<string, List<int>>>(), args.OperationCode);
                                break;

                            case "EDS_GET_SERT":
                            case "EDS_GET_SIGN_DATA":
                            case "EDS_SAVE_SIGN_DATA":
                            case "EDS_SIGN":
                            case "EDS_INFO":
                            case "EDS_UNSIGN":
                                OnEdsCompleted(e.GetResult<List<int>>(), args.OperationCode);
                                break;

                            case "RESTORE":
                                OnRestoreCompleted(e.GetResult<Dictionary<string, List<int>>>());
                                break;
                            case "EXPORT_TO_WEB":
                            case "EXPORT_TO_BARS":
                            case "EXPORT_TO_86N":
                                {
                                    // Web, BARS and 86N exports share one handler, which derives
                                    // the export direction from the code.
                                    OnExportReportsToWebCompleted(e.GetResult<List<int>>(), args.OperationCode);
                                    break;
                                }
                            case "IN_DOC_FORM":
                            case "OUT_DOC_FORM":
                                {
                                    // Both document form codes share one handler, which receives
                                    // the code to tell them apart.
                                    OnOutDocFormReportsCompleted(e.GetResult<List<int>>(), args.OperationCode);
                                    break;
                                }
                            case "SET_338":
                                {
                                    OnSet338ReportsCompleted(e.GetResult<List<int>>(), args.OperationCode);
                                    break;
                                }
                                ;
                            // The route sign list was already opened in the background step.
                            case "ROUTE_SIGN_LIST":
                                {
                                    break;
                                }
                                ;
                            case "EXPORT_TO_FTP":
                                {
                                    OnExportReportsToFtpCompleted(e.GetResult<List<int>>());
                                    break;
                                }
                            case "EXPORT_TO_86N_PROTOCOL":
                            case "EXPORT_TO_EAIS_PROTOCOL":
                            case "SHOW_SAVED_FORMS_FILES":
                            case "SVOD_FILES":
                                {
                                    break;
                                }
                                ;
                            case "RESVOD":
                                OnReSvodCompleted(e.GetResult<List<int>>());
                                break;
                            case "SHOW_COMMENTS":
                                OnShowCommentsCompleted(e.GetResult<List<int>>());
                                break;
                            case "SHOW_FILES":
                                OnShowFilesCompleted(e.GetResult<List<int>>());
                                break;
                            case "TEST_CALC_RESULTS":
                                OnTestCalcResultsCompleted(e.GetResult<List<int>>());
                                break;
                            default:
                                // Status changes read the list of changed links;
                                // OnChangeStatusCompleted warns when it is null or empty.
                                if (args.OperationCode.StartsWith("STATUS_", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    OnChangeStatusCompleted(e.GetResult<List<int>>());
                                }
                                break;
                        }
                    })
                    .OnTerminate(c =>
                    {
                        // Releases the navigation presenter frozen before the command started.
                        TryUnFreezeNavigationPresenter();
                        return false;
                    }
                    )
                    .OnFailed((s, e) =>
                    {
                        // Only RESTORE opened the view's group operation state before the command,
                        // so only it closes that state on failure.
                        if (isGroupOperationManualStart)
                        {
                            View.AfterGroupOperation();
                        }
                        // Shows and logs the exception's message.
                        ErrorHelper.ShowAndLogError(e.Message, e);
                    })
                    .OnProgress(OnProgress)
            );
        }

        /// <summary>
        /// Maps the export code to a direction and opens the export view for the gathered saved
        /// form links. For example, EXPORT_TO_BARS gives ExportReportToWebDirection.BARS, while an
        /// unlisted code keeps the WEB default.
        /// </summary>
        private void OnExportReportsToWebCompleted(List<int> links, string operationCode)
        {
            var direction = ExportReportToWebDirection.WEB;
            switch (operationCode)
            {
                case "EXPORT_TO_WEB":
                    direction = ExportReportToWebDirection.WEB;
                    break;
                case "EXPORT_TO_BARS":
                    direction = ExportReportToWebDirection.BARS;
                    break;
                case "EXPORT_TO_86N":
                    direction = ExportReportToWebDirection.H86;
                    break;
            }
            // The links list is passed to the identifier unchanged.
            var identifier = new ExportReportsToWebIdentifier
            {
                SavedFormLinks = links,
                Direction = direction,
            };
            var presenter = DomainProvider.ResolvePresenter<ExportReportsToWebPresenter>(DataSource, identifier);
            presenter.BeginOpen();
        }

        /// <summary>
        /// Finishes RESTORE. A null result, or no versions to restore, ends the group operation the
        /// view started and stops. Otherwise BeginSave starts saving.
        /// </summary>
        private void OnRestoreCompleted(Dictionary<string, List<int>> dict)
        {
            if (dict == null)
            {
                View.AfterGroupOperation();
                return;
            }
            // The indexer throws KeyNotFoundException when the VERSIONS key is absent.
            var versions = dict["VERSIONS"];
            if (versions.Count == 0)
            {
                // AfterGroupOperation runs before the warning so the view has left its group
                // operation state when the message appears.
                View.AfterGroupOperation();
                ChooseBox.Show(ReportTaskListViewLogic.GetMessage(ReportTaskListViewLogic.OperationType.NotCompleteRestore), "Внимание",
                    ChooseBoxButtons.Ok, ChooseIcons.Exclamation);
                return;
            }
            // With at least one version, saving starts and no warning is shown; for example, two
            // versions found lead here.
            BeginSave();
        }

        /// <summary>
        /// Completes a status change. With no changed links it warns and stops. Otherwise it runs a
        /// background command with an empty body, whose completion inspects the handler's result
        /// and calls EndOpenSend.
        /// </summary>
        private void OnChangeStatusCompleted(List<int> links)
        {
            if (links == null || links.Count == 0)
            {
                ChooseBox.Show(ReportTaskListViewLogic.GetMessage(ReportTaskListViewLogic.OperationType.NotCompleteChangeStatus),
                    "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Exclamation);
                return;
            }
            var sendLinks = new List<int>();
            // The background delegate does nothing. The completion reads the OperationResult held
            // by the IBackgroundHandler that GetResult returns.
            BeginBackgroundCommand("Сохранение отчетов...", new BackgroundHandlerInViewContextBuilder(delegate { }).OnCompleted((s, e) =>
            {
                OperationResult sendResult = e.GetResult<IBackgroundHandler>().Result as OperationResult;
                // A missing result, missing DocSaveResults or zero entries counts as nothing
                // saved, and EndOpenSend gets a new empty list.
                if (sendResult == null || sendResult.DocSaveResults == null || sendResult.DocSaveResults.Count <= 0)
                {
                    EndOpenSend(new List<int>());
                }
                else
                {
                    EndOpenSend(sendLinks);
                }
            }).OnFailed((s, e) => ErrorHelper.ShowAndLogError(e.Message, e)).OnProgress(OnProgress));
        }

        /// <summary>
        /// Unlike the other handlers, a null or empty result returns silently without a warning.
        /// For example, EDS_INFO with links opens the REPORT_EDS_INFO_MODEL view for those links.
        /// </summary>
        private void OnEdsCompleted(List<int> links, string operationCode)
        {
            if (links == null || links.Count == 0)
            {
                return;
            }
            switch (operationCode)
            {
                case "EDS_GET_SERT":
                case "EDS_GET_SIGN_DATA":
                case "EDS_SAVE_SIGN_DATA":
                    // These certificate and sign-data codes need no follow-up here.
                    break;
                case "EDS_SIGN":
                    OnSignData(this, View, links);
                    break;
                case "EDS_INFO":
                    OnValuesSelecting(new SelectingViewEventArgs(SimpleModel, "REPORT_EDS_INFO_MODEL", links));
                    break;
                case "EDS_UNSIGN":
                    OnDeleteEds(links);
                    break;
            }
        }

        /// <summary>
        /// Completes deletion. The dictionary must hold TASKS, VERSIONS and SAVED_FORM_LINKS, or
        /// the indexer throws KeyNotFoundException. Each version is then deleted in a second
        /// background command, with the same list of saved forms passed to every call.
        /// </summary>
        private void OnDeleteReportsCompleted(Dictionary<string, List<int>> dict, string operationCode)
        {
            var tasks = dict["TASKS"];
            var deleteVersions = dict["VERSIONS"];
            var listSavedForms = dict["SAVED_FORM_LINKS"];
            // Warns only when both tasks and versions are empty. For example, two tasks with no
            // versions go on, and the ForEach below then runs no deletions.
            if (tasks.Count == 0 && deleteVersions.Count == 0)
            {
                ChooseBox.Show(ReportTaskListViewLogic.GetMessage(ReportTaskListViewLogic.OperationType.NotCompleteDelete), "Внимание",
                    ChooseBoxButtons.Ok, ChooseIcons.Exclamation);
                return;
            }

            // Only DELETE_REPORTS_FROM_RECYCLE sets the recycle flag; DELETE_REPORTS_FROM_LIST
            // leaves it false.
            var isRecycle = false;
            switch (operationCode)
            {
                case "DELETE_REPORTS_FROM_RECYCLE":
                    isRecycle = true;
                    break;
            }

            // Opens the view's group operation state; both the completion and the failure
            // callbacks close it.
            View.BeforeGroupOperation();
            BeginBackgroundCommand("Сохранение отчетов...",
                new BackgroundHandlerInViewContextBuilder(() => deleteVersions.ForEach(t => new ReportTaskPresenter(DataSource, t).DeleteReport(isRecycle, listSavedForms)))
                    .OnCompleted((s, e) =>
                    {
                        View.AfterGroupOperation();

                        // On success, the model's save data is cleared before the task list
                        // reloads.
                        if (e == CompleteState.Success)
                        {
                            SimpleModel.ClearSaveData();
                            OnReloadTaskList(null, null);
                        }
                        else
                        {
                            // Otherwise the handler's result is read as SvodSaveResult. It is null
                            // if the sender is not an IBackgroundHandler or the result has another
                            // type, and it is reported through OnSaved with an error state.
                            var sendResult = (s as IBackgroundHandler)?.Result as SvodSaveResult;
                            OnSaved(View, new SaveCompleteEventArgs
                            {
                                OutcomeInfo = SimpleModel,
                                CompleteState = CompleteState.Error,
                                SaveResult = sendResult,
                            });
                        }
                    })
                    .OnFailed((s, e) =>
                    {
                        View.AfterGroupOperation();
                        ErrorHelper.ShowAndLogError(e.Message, e);
                    })
                    .OnProgress(OnProgress));
        }

        /// <summary>
        /// Consolidation, autofill and create-and-autofill follow one pattern: warn when no links
        /// came back, otherwise open the view for that code with the links.
        /// </summary>
        private void OnConsolidationCompleted(List<int> links)
        {
            if (links == null || links.Count == 0)
            {
                ChooseBox.Show(ReportTaskListViewLogic.GetMessage(ReportTaskListViewLogic.OperationType.NotCompleteConsolidation),
                    "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Exclamation);
                return;
            }

            OnValuesSelecting(new SelectingViewEventArgs(SimpleModel, "CONSOLIDATION", links));
        }

        private void OnAutoFillCompleted(List<int> links)
        {
            if (links == null || links.Count == 0)
            {
                ChooseBox.Show(ReportTaskListViewLogic.GetMessage(ReportTaskListViewLogic.OperationType.NotCompleteAutoFill), "Внимание",
                    ChooseBoxButtons.Ok, ChooseIcons.Exclamation);
                return;
            }

            // The cast to object binds the constructor call to an overload whose last parameter is
            // object.
            OnValuesSelecting(new SelectingViewEventArgs(SimpleModel, "AUTOFILL", (object)links));
        }

        private void OnCreateAndAutofillCompleted(List<int> links)
        {
            if (links == null || links.Count == 0)
            {
                ChooseBox.Show(ReportTaskListViewLogic.GetMessage(ReportTaskListViewLogic.OperationType.NotCompleteCreateAndLink),
                    "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Exclamation);
                return;
            }

            OnValuesSelecting(new SelectingViewEventArgs(SimpleModel, "CREATE_AND_AUTOFILL", (object)links));
        }

        /// <summary>
        /// Chooses the check mode from the code. CHECK4 gives SavedFormDifferenceOnly, CHECK5 gives
        /// SavedFormMathematicsOnly, CHECK_OUTSIDE_FORMULA gives JustByContractFormula, and
        /// CHECK_SUMS_BETWEEN_DOCUMENT keeps Unknown.
        /// </summary>
        private void OnCheckOutsideKSCompleted(List<int> links, string operationCode)
        {
            if (links == null || links.Count == 0)
            {
                ChooseBox.Show(ReportTaskListViewLogic.GetMessage(ReportTaskListViewLogic.OperationType.NotCompleteOutsideKS),
                    "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Exclamation);
                return;
            }
            var checkMode = CheckKSMode.Unknown;
            switch (operationCode)
            {
                case "CHECK4":
                    checkMode = CheckKSMode.SavedFormDifferenceOnly;
                    break;
                case "CHECK5":
                    checkMode = CheckKSMode.SavedFormMathematicsOnly;
                    break;
                case "CHECK_OUTSIDE_FORMULA":
                    checkMode = CheckKSMode.JustByContractFormula;
                    break;
            }
            // Links and mode travel in one dictionary under the LINK_SAVED_FORM and TMODE keys.
            // Every between-document check code opens the same CHECK_SUMS_BETWEEN_DOCUMENT view.
            OnValuesSelecting(new SelectingViewEventArgs(SimpleModel, "CHECK_SUMS_BETWEEN_DOCUMENT",
                new SerializableDictionary<string>
                {
                    { "LINK_SAVED_FORM", links },
                    { "TMODE", checkMode }
                }));
        }

        /// <summary>
        /// Uses the same mapping as the between-document check, with CHECK2, CHECK3 and
        /// CHECK_INSIDE_FORMULA. CHECK_SUMS_DOCUMENT_INSIDE keeps Unknown.
        /// </summary>
        private void OnCheckKSCompleted(List<int> links, string operationCode)
        {
            if (links == null || links.Count == 0)
            {
                ChooseBox.Show(ReportTaskListViewLogic.GetMessage(ReportTaskListViewLogic.OperationType.NotCompleteCheckCheckKS),
                    "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Exclamation);
                return;
            }
            var checkMode = CheckKSMode.Unknown;
            switch (operationCode)
            {
                case "CHECK2":
                    checkMode = CheckKSMode.SavedFormDifferenceOnly;
                    break;
                case "CHECK3":
                    checkMode = CheckKSMode.SavedFormMathematicsOnly;
                    break;
                case "CHECK_INSIDE_FORMULA":
                    checkMode = CheckKSMode.JustByContractFormula;
                    break;
            }
            // This handler passes View.OutcomeInfo as the model, whereas the between-document
            // check passes SimpleModel.
            OnValuesSelecting(new SelectingViewEventArgs(View.OutcomeInfo, "CHECK_SUMS_DOCUMENT_INSIDE",
                new SerializableDictionary<string>
                {
                    { "LINK_SAVED_FORM", links },
                    { "TMODE", checkMode }
                }));
        }

        /// <summary>
        /// Hands the links to CalculateResults with an empty second list. checkKs is true when
        /// called for CALCULATE_KS_INSIDE.
        /// </summary>
        private void OnCalculateResultsCompleted(List<int> links, bool checkKs)
        {
            if (links == null || links.Count == 0)
            {
                ChooseBox.Show(ReportTaskListViewLogic.GetMessage(ReportTaskListViewLogic.OperationType.NotCompleteCalculateKS),
                    "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Exclamation);
                return;
            }
            ReportCalculationsPresenter.CalculateResults(this, links, new List<int>(), checkKs);
        }

        private void OnReSvodCompleted(List<int> links)
        {
            if (links == null || links.Count == 0)
            {
                ChooseBox.Show(ReportTaskListViewLogic.GetMessage(ReportTaskListViewLogic.OperationType.NotCompleteReSvod),
                    "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Exclamation);
                return;
            }
            // Only the first link is used. A missing period type or number defaults to 1; for
            // example, a null PeriodType with PeriodNumber 3 passes 1 and 3.
            ReportCalculationsPresenter.Svod(this, ReportSvodType.Svod, null, null, null, null, null, false, null,
                SimpleModel.Identifier.Year,
                SimpleModel.Identifier.PeriodType ?? 1,
                SimpleModel.Identifier.PeriodNumber ?? 1,
                links[0], true, null);
        }

        /// <summary>
        /// Second step of export: the links returned by the background export are passed to
        /// ExportReports.
        /// </summary>
        private void OnExportCompleted(List<int> links)
        {
            if (links == null || links.Count == 0)
            {
                ChooseBox.Show(ReportTaskListViewLogic.GetMessage(ReportTaskListViewLogic.OperationType.NotCompleteExport), "Внимание",
                    ChooseBoxButtons.Ok, ChooseIcons.Exclamation);
                return;
            }

            SavedFormExportPresenter2.ExportReports(DataSource, links);
        }

        /// <summary>
        /// Picks the view from the code, ignoring case. "print_preview" gives PRINT_PREVIEW, while
        /// PRINT or any other code gives PRINT_OPTIONS.
        /// </summary>
        private void OnPrintCompleted(string code, SerializableDictionary<int, string> dict)
        {
            if (dict == null || dict.Count == 0)
            {
                ChooseBox.Show(ReportTaskListViewLogic.GetMessage(ReportTaskListViewLogic.OperationType.NotCompletePrint), "Внимание",
                    ChooseBoxButtons.Ok, ChooseIcons.Exclamation);
                return;
            }

            var op = string.Equals("PRINT_PREVIEW", code, StringComparison.InvariantCultureIgnoreCase) ? "PRINT_PREVIEW"
                : "PRINT_OPTIONS";
            OnValuesSelecting(new SelectingViewEventArgs(SimpleModel, op, dict));

        }

        /// <summary>
        /// Opens the COMMENT view for the returned links, or warns when none came back.
        /// </summary>
        private void OnShowCommentsCompleted(List<int> links)
        {
            if (links == null || links.Count == 0)
            {
                ChooseBox.Show(ReportTaskListViewLogic.GetMessage(ReportTaskListViewLogic.OperationType.NotCompleteShowComments), "Внимание",
                    ChooseBoxButtons.Ok, ChooseIcons.Exclamation);
                return;
            }

            OnValuesSelecting(new SelectingViewEventArgs(SimpleModel, "COMMENT", links));
        }

        /// <summary>
        /// Loads the access rights of the selected task in the background and passes them to the
        /// view.
        /// </summary>
        private void View_LoadSavedFormRights(IReportTaskListView sender, LoadSavedFormRightsEventArgs args)
        {
            // Written by the background step and read by the completion callback. It stays null if
            // the load fails before the assignment.
            List<Right> rights = null;

            TryFreezeNavigationPresenter();

            BeginBackgroundCommand("Загрузка прав на отчет...", new BackgroundHandlerInViewContextBuilder(() =>
            {
                // Builds a task presenter for the selected row and loads its data so that its
                // Rights can be read.
                var presenter = new ReportTaskPresenter(DataSource, args.SelectedTask.RowId);
                presenter.LoadData();
                rights = presenter.Rights;
            })
                .OnCompleted((s, e) =>
                {
                    // The completion and failure callbacks both unfreeze navigation, so it is
                    // released whichever way the load ends.
                    View.OnSavedFormRightsLoas(this, rights);
                    TryUnFreezeNavigationPresenter();
                })
                .OnFailed((s, e) =>
                {
                    ErrorHelper.ShowAndLogError(e.Message, e);
                    TryUnFreezeNavigationPresenter();
                })
            );
        }

        /// <summary>
        /// Runs one operation on the selected task. Every code goes through Repair with the code
        /// itself, and an unlisted code runs with an empty caption.
        /// </summary>
        private void View_SavedFormOperation(IReportTaskListView sender, TaskListSavedFormEventArgs args)
        {
            string message = string.Empty;
            switch (args.OperationCode)
            {
                case "CALCULATE_BY_MASK":
                    message = "Досчет по маске...";
                    break;
                case "OUTPUT_FORMS":
                    message = "Выходные формы...";
                    break;
                case "ANALYSE_REPORT_ROW":
                    message = "Анализ строки...";
                    break;
                case "ANALYSE_REPORT":
                    message = "Анализ отчета...";
                    break;
            }

            TryFreezeNavigationPresenter();

            BeginBackgroundCommand(message, new BackgroundHandlerInViewContextBuilder(
                   () => new ReportOutputFormRepairPresenter(DataSource).Repair(args.SelectedTask.RowId, args.OperationCode))
                   .OnCompleted((s, e) =>
                   {
                       // OUTPUT_FORMS opens the output form view for the task instead of reporting
                       // the Repair result to the view.
                       if (args.OperationCode == "OUTPUT_FORMS")
                       {
                           OnOutputFormsCompleted(args.SelectedTask.RowId);
                           return;
                       }

                       // For other codes, the result is read as OperationResult and passed to the
                       // view together with the code.
                       View.OnSavedFormOperationSucess(this, e.GetResult<OperationResult>(), args.OperationCode);
                   })
                   .OnTerminate(s =>
                   {
                       // Navigation is unfrozen on terminate and on failure, not in the completion
                       // callback.
                       TryUnFreezeNavigationPresenter();
                       return false;
                   })
                   .OnFailed((s, e) =>
                   {
                       TryUnFreezeNavigationPresenter();
                       ErrorHelper.ShowAndLogError(e.Message, e);
                   }));
        }

        /// <summary>
        /// Resolves ReportOutputFormPresenter for the given task row and opens it.
        /// </summary>
        private void OnOutputFormsCompleted(int taskLink)
        {
            var presenter = DomainProvider.ResolvePresenter<ReportOutputFormPresenter>(DataSource, new ReportOutputFormIdentifier
            {
                TaskLink = taskLink,
            });
            presenter.BeginOpen();
        }
    }
}
