/*
 * Handles the report list's user commands by queuing work through Background.AddAction, which
 * takes a work delegate that calls the model layer (EdsModel, SaveDataModel, LoadDataModel,
 * SimpleModel) and, for some handlers, a completion delegate that updates the view or opens
 * another presenter. Values pass between the two delegates in two ways: through captured local
 * variables set by the work delegate, or through the work delegate's out result, which the
 * completion delegate reads back from IBackgroundHandler.Result. Signature, certificate and rights
 * loads hand their data straight to view callbacks. Status changes and deletions save through the
 * model and merge the errors into one protocol table, which is then given to
 * CreateFullDetailedProtocol. Group and single-form operations map a string operation code to the
 * links to use or the follow-up action to run.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.Report
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using Core;
    using Core.Collections;
    using Core.DomainControllers.Abstract.Events.CompleteEventArgs;
    using Core.DomainControllers.Abstract.Exceptions;
    using Core.DomainControllers.Abstract.Presenters;
    using Core.DomainControllers.Abstract.SimplePresenters;
    using Core.DomainControllers.Models;
    using Core.DomainModels;
    using Core.Identifiers;
    using Core.Multithreading;
    using Core.Security;
    using Core.Utils;
    using Core.Utils.Logging;
    using Svod.DomainModels;
    using DomainModels.Abstract;
    using DomainModels.EOD.SavedForm.Export;
    using DomainModels.EOD.SavedForm.Import;
    using DomainModels.EOD.SavedForm.InputFormData;
    using DomainModels.EOD.SavedForm.OutputForms;
    using DomainModels.Report;
    using DomainModels.Report.TaskList;
    using DomainModels.Report.TaskList.InputFormData;
    using DomainObjects.Events.Report;
    using DomainObjects.ModelIdentifiers.CheckSums;
    using DomainObjects.ModelIdentifiers.EOD.Export;
    using DomainObjects.ModelIdentifiers.Report.PrintForm;
    using DomainObjects.ModelIdentifiers.Report.SavedForm;
    using DomainObjects.ModelIdentifiers.Report.TaskList;
    using DomainObjects.ModelIdentifiers.Report.TaskList.InputFormData;
    using DomainObjects.MetaData;
    using DomainObjects.SaveResults;
    using Svod.Views.UI;
    using Svod.Views.UI.CheckSums;
    using Svod.Views.UI.Dictionary;
    using Svod.Views.UI.EOD;
    using Svod.Views.UI.Report;
    using Svod.Views.UI.Report.PrintForm;
    using Svod.Views.Events.Report;
    using DomainPresenters.Presenters.EOD.OutputForms;
    using DomainPresenters.Presenters.EOD.Verification.CheckSums;
    using DomainPresenters.Presenters.EOD.Export;
    using DomainPresenters.Presenters.EOD.Import;
    using DomainPresenters.Presenters.Report.SavedForm;
    using DomainPresenters.Presenters.Report.TaskList;
    using DomainPresenters.Presenters.Report.TaskList.InputFormData;
    using DomainPresenters.Presenters.Service;
    using Views.Events.Report.PrintForm;
    using Views.Events.Report.TaskList;
    using Views.UI.Report.SavedForm;
    using Views.ViewLogic;
    using Views.Abstract;
    using Views.Abstract.IView;
    using Views.Events;
    using Views.ViewLogic.CheckSums;
    using Views.ViewStates;
    using Utils;
    using Utils.Structures;
    using Utils.Utils;
    using WebService;
    using Allabex.Core.Data;

    /// <summary>
    /// Презентор формы списка отчетов
    /// </summary>
    public partial class ReportTaskListPresenter : BaseSvodSimplePresenter<IReportTaskListView, ReportTaskListModel>
    {
        #region handlers

        #region IEdsAccessView

        #region Sign

        /// <summary>
        /// Loads signature data for args.SaveFormLinks in the work delegate, then passes it to the
        /// view in the completion delegate. There is no null check, so the view gets whatever
        /// GetSignData returned, null included.
        /// </summary>
        protected override void OnGetSignDataImplement(object sender, GetSignDataEventArgs args)
        {
            // Shared by both delegates: the work delegate writes it and the completion delegate
            // reads it, so the view call depends on the completion running after the work.
            List<SerializableDictionary<string>> data = null;
            Background.AddAction(
                (IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                    {
                        result = null;
                        data = EdsModel.GetSignData(DataSource, args.SaveFormLinks);
                        return true;
                    },
                (s1, e1) => this.View.AfterGetSignData(data));
        }

        /// <summary>
        /// Saves signature data in the work delegate, then reports the outcome in the completion
        /// delegate. A null save result shows nothing and does not reload the list.
        /// </summary>
        protected override void OnSaveSignDataImplement(object sender, SaveSignDataEventArgs args)
        {
            // Set by the work delegate and read by the completion delegate, in the same way as the
            // sign data above.
            SvodSaveResult saveResult = null;
            Background.AddAction(
                (IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                {
                    result = null;
                    saveResult = EdsModel.SaveSignData(DataSource, args.Data);
                    return true;
                },
                (s1, e1) =>
                    {
                        if (saveResult != null)
                        {
                            // In the EDS application the message is shown in a ChooseBox. In any
                            // other application type it is shown as a protocol and the list is
                            // reloaded. That branch casts the view to IShowProtocol, so a view
                            // that does not implement it throws InvalidCastException.
                            if (ApplicationContext.Current.ApplicationType == ApplicationType.EDS)
                            {
                                ChooseBox.Show(saveResult.OutputMessage);
                            }
                            else
                            {
                                ((IShowProtocol)this.View).ShowProtocol(saveResult.OutputMessage);
                                // Reload is static and takes this presenter's DataSource; it runs
                                // only after the protocol has been handed to the view.
                                ReportTaskListPresenter.Reload(this.DataSource, true);
                            }
                        }
                    });
        }

        #endregion

        #endregion

        /// <summary>
        /// Обработчик события управления статусами отчетов.
        /// </summary>
        /// <param name="sender">Объект - инициатор события.</param>
        /// <param name="e">Аргументы события.</param>
        protected override void OnChangeStatus(object sender, ChangeStatusEventArgs e)
        {
            // Rejects a null argument and a negative link count; an empty ObjectLinks passes
            // because zero is not negative. The forms whose statuses are saved come from
            // SimpleModel.ReportSavedForms, not from e.ObjectLinks.
            ArgumentsCheck.CheckOnNull(e, "e");
            ArgumentsCheck.CheckOnNegative(e.ObjectLinks.Count, "e.ObjectLinks");

            // Built before the background work starts, from the selected records whose status code
            // is Calculated and whose DIRECTION value converts to true. Their saved-form links are
            // the first entries in the list of reports to send to EAIS. Convert.ToBoolean treats a
            // non-zero number as true and throws on DBNull.
            List<int> sendLinks =
                (from item in this.View.SelectedRecords
                 where item.SavedFormRecord.SavedFormStatus.Code == StatusCode.Calculated
                       && Convert.ToBoolean(item.SavedFormRecord.DIRECTION.Value)
                 select item.SavedFormRecord.LinkSavedForm).ToList();

            // The work delegate saves every form and returns a combined SvodSaveResult through
            // result. The completion delegate either rolls back on cancellation or raises OnSaved
            // and sends the collected links.
            Background.AddAction(
                (IBackgroundHandler bgHandler, out object result, object[] parametrs) =>
                    {
                        var resultMain = new SvodSaveResult();
                        // Looked up once so that each form's status after its save can be compared
                        // with the approved status.
                        int approvedSavedFormStatusLink = SavedFormStatusUtils.GetApprovedSavedFormStatusLink(this.SimpleModel.Statuses);
                        for (var i = 0; i < this.SimpleModel.ReportSavedForms.Count; i++)
                        {
                            var savedForm = this.SimpleModel.ReportSavedForms[i];
                            // Progress is the share of forms already processed, in whole percent.
                            // With 8 forms, i = 3 gives 3 * 100 / 8 = 37. The display starts at 0%
                            // and never shows 100%. An empty list skips the loop, so the division
                            // never sees a zero count.
                            var perc = i * 100 / this.SimpleModel.ReportSavedForms.Count;
                            ModelUtils.ShowBgState(
                                bgHandler, 
                                0, 
                                string.Format("Сохранение отчетов {0}%...", perc));
                            // Each form is saved in its own call, so a form that fails does not
                            // stop the forms after it from being saved.
                            SvodSaveResult saveResult = SaveDataModel.SaveSavedFormStatuses(this.DataSource, new List<DomainObjects.MetaData.SavedForm>() { savedForm });

                            // On failure the ErrorID of the latest failing form is kept, and each
                            // failing form's output table is added to a single protocol table.
                            if (saveResult.ErrorID != 0)
                            {
                                resultMain.ErrorID = saveResult.ErrorID;
                                if (saveResult.ReportOutputTable != null)
                                {
                                    if (resultMain.ReportOutputTable == null)
                                    {
                                        resultMain.ReportOutputTable = saveResult.ReportOutputTable;
                                    }
                                    else
                                    {
                                        // Merge with preserveChanges true and
                                        // MissingSchemaAction.Ignore adds the incoming rows but
                                        // drops any column the first collected table lacks.
                                        resultMain.ReportOutputTable.Merge(saveResult.ReportOutputTable, true, MissingSchemaAction.Ignore);
                                    }
                                }
                            }
                            else
                            {
                                // A form that saves successfully and ends in the approved status
                                // is queued for EAIS sending, but only when the model's
                                // AllowExportToBars is set. sendLinks is extended here and read
                                // later by the completion delegate.
                                if (savedForm.SavedFormStatusLink == approvedSavedFormStatusLink
                                    && this.SimpleModel.AllowExportToBars)
                                {
                                    sendLinks.Add(savedForm.LinkSavedForm);
                                }
                            }
                        }

                        // The protocol is built from the combined result inside the work delegate,
                        // before the result is handed back.
                        this.SimpleModel.CreateFullDetailedProtocol(resultMain, bgHandler, "Смена статусов отчетов");
                        result = resultMain;
                        return true;
                    },
                (s2, e2) =>
                    {
                        // On cancellation the model's pending save data is cleared and the list is
                        // reloaded through OnReloadTaskList, with null arguments.
                        if (e2 == CompleteState.Canceled)
                        {
                            this.SimpleModel.ClearSaveData();
                            this.OnReloadTaskList(null, null);
                        }
                        else
                        {
                            // The completion sender is the background handler, and its Result
                            // holds resultMain from the work delegate. If the cast fails, OnSaved
                            // receives a null SaveResult.
                            var bgHandler = s2 as IBackgroundHandler;
                            SvodSaveResult svodSaveResult = null;
                            if (bgHandler != null)
                            {
                                svodSaveResult = bgHandler.Result as SvodSaveResult;
                            }

                            // OnSaved is raised with CompleteState.Success for every run that was
                            // not cancelled. Failures of individual forms reach it only through
                            // the ErrorID and table inside SaveResult.
                            this.OnSaved(this.View, new SaveCompleteEventArgs { OutcomeInfo = this.SimpleModel, CompleteState = CompleteState.Success, SaveResult = svodSaveResult });

                            // Sending happens only in the Client application and only when at
                            // least one link was collected, either from the selection above or
                            // from forms approved during the save.
                            if (sendLinks.Count > 0 && ApplicationContext.Current.ApplicationType == ApplicationType.Client)
                            {
                                ReportTaskListPresenter.SendReportsTOEAIS(this.DataSource, sendLinks, SimpleModel.Settings.EAISSettings);
                            }
                        }
                    });
        }

        /// <summary>
        /// Обработчик события удаления отчетов.
        /// </summary>
        /// <param name="sender">Объект - инициатор события.</param>
        /// <param name="e">Аргументы события.</param>
        protected override void OnDeleteReports(object sender, DeleteReportsEventArgs e)
        {
            // Only e is checked. SavedFormIds is enumerated twice below, giving two separate
            // lists.
            ArgumentsCheck.CheckOnNull(e, "e");

            // deleteVersions is the list handed to DeleteReports. listSavedForms is a second copy
            // of the requested ids, used later to find which ids are absent from deleteVersions.
            var deleteVersions = e.SavedFormIds.ToList();
            var listSavedForms = e.SavedFormIds.ToList();
            var isRecycle = e.IsRecycle;
            
            // There is no completion delegate: the deletion result leaves only through the out
            // parameter, after the protocol has been built.
            Background.AddAction(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        var deleteResult = new SvodSaveResult();
                        var errorObjectMessage = new StringBuilder();

                        // The first argument is always an empty list here. isRecycle was read from
                        // the event before the work was queued.
                        SimpleModel.DeleteReports(new List<int>(), deleteVersions, isRecycle);

                        ModelUtils.ShowBgState(bgHandler, 0, "Сохранение отчетов ...");
                        // Save returns object and is cast to SvodSaveResult. The ErrorID check
                        // below needs the returned result to be non-null.
                        var saveResult = (SvodSaveResult)SimpleModel.Save(bgHandler);

                        // On failure, the object-level message goes into errorObjectMessage and
                        // the output table from Save becomes the start of the protocol.
                        if (saveResult.ErrorID != 0)
                        {
                            deleteResult.ErrorID = saveResult.ErrorID;

                            // Отчет о сообщениях при работе с объектами
                            if (!string.IsNullOrEmpty(saveResult.PrintErrorMessage))
                            {
                                errorObjectMessage.AppendLine(saveResult.PrintErrorMessage);
                            }

                            // Общий протокол
                            if (saveResult.ReportOutputTable != null)
                            {
                                if (deleteResult.ReportOutputTable == null)
                                {
                                    deleteResult.ReportOutputTable = saveResult.ReportOutputTable;
                                }
                                else
                                {
                                    deleteResult.ReportOutputTable.Merge(saveResult.ReportOutputTable, true, MissingSchemaAction.Ignore);
                                }
                            }
                        }

                        // Ids that were requested but are missing from deleteVersions after
                        // DeleteReports and Save are reported as not deleted, and Except also
                        // removes duplicates. For example, if 5, 7 and 9 were requested and
                        // deleteVersions ends as 5 and 9, the result is the single id 7.
                        var notDeletedSavedForms = listSavedForms.Except(deleteVersions).ToList();

                        // The table is created here only when Save returned none. The rows below
                        // are written by column name, so a table that came from Save must have
                        // LINK_ERROR, DESCRIPTION, ERROR and OBJECT columns, or the DataRow
                        // indexer throws.
                        if (deleteResult.ReportOutputTable == null)
                        {
                            // создаем, если его еще нет
                            var table = new DataTable
                                            {
                                                TableName = "Table",
                                                Columns =
                                                    {
                                                        { "LINK_ERROR", typeof(int) }, 
                                                        { "DESCRIPTION", typeof(string) }, 
                                                        { "ERROR", typeof(int) }, 
                                                        { "OBJECT", typeof(string) }
                                                    }
                                            };

                            deleteResult.ReportOutputTable = table;
                        }

                        // Формируем протокол
                        if (notDeletedSavedForms != null && notDeletedSavedForms.Any())
                        {
                            DataRow row;
                            foreach (var item in notDeletedSavedForms)
                            {
                                // Each id that was not deleted gets one row with the "used by
                                // another object" message, error -1 and object R_SAVED_FORM.
                                row = deleteResult.ReportOutputTable.NewRow();
                                row["LINK_ERROR"] = item;
                                row["DESCRIPTION"] = ReportTaskListViewLogic.GetMessage(ReportTaskListViewLogic.OperationType.RecordIsUsedByAnotherObjectDelete);
                                row["ERROR"] = -1;
                                row["OBJECT"] = "R_SAVED_FORM";
                                deleteResult.ReportOutputTable.Rows.Add(row);
                            }

                            // Any id that was not deleted marks the whole result as failed with
                            // ErrorID -1, replacing the ErrorID copied from Save.
                            deleteResult.ErrorID = -1;
                        }

                        // An empty builder gives an empty string here, so the result's message is
                        // set even when nothing failed.
                        deleteResult.PrintErrorMessage = errorObjectMessage.ToString();

                        // The protocol sees both the rows from Save and the rows added above for
                        // ids that were not deleted.
                        SimpleModel.CreateFullDetailedProtocol(deleteResult, bgHandler, "Протокол удаления отчетов");
                        result = deleteResult;
                        return true;
                    });
        }

        /// <summary>
        /// Обработчик события загрузки сертификатов подписи
        /// </summary>
        /// <param name="sender">Объект-отправитель сообщения</param>
        /// <param name="args">Аргументы события</param>
        protected override void OnGetSertificates(object sender, GetSertificatesEventArgs args)
        {
            // Filled by the work delegate. The completion delegate calls the view only for a
            // non-null list, so a null result leads to no view callback at all.
            List<SerializableDictionary<string>> getSertificatsResult = null;
            this.Background.AddAction(
                (IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                {
                    result = null;
                    getSertificatsResult = ReportTaskListModel.GetSertificates(this.DataSource, args.SaveFormLinks);
                    return true;
                },
                (s2, e2) =>
                {
                    if (getSertificatsResult != null)
                    {
                        this.View.AfterGetCertificates(getSertificatsResult);
                    }
                });
        }

        /// <summary>
        /// Обработчик события подготовки ссылок на отчеты для групповой операции
        /// </summary>
        /// <param name="sender">Объект-отправитель сообщения</param>
        /// <param name="args">Аргументы события</param>
        protected override void OnFillingPrintLinks(object sender, ObjectGroupOperationEventArgs args)
        {
            // Decides which of the chosen links a group operation may act on. The chosen links
            // travel back only through the out result, since there is no completion delegate.
            this.Background.AddAction(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                {
                                    // Codes are matched exactly and case-sensitively, and several
                                    // codes share one model query. The EDS, CREATE_AND_AUTOFILL
                                    // and export-to-web, BARS and 86N codes pass the links through
                                    // without filtering.
                                    switch (args.OperationCode)
                                    {
                                        case "PRINT":
                                        case "PRINT_PREVIEW":
                                            result = this.SimpleModel.GetPrintLinks(args.ObjectLinks);
                                            break;
                                        case "EXPORT":
                                            result = this.SimpleModel.GetExportLinks(args.ObjectLinks);
                                            break;
                                        case "CALCULATE_KS_INSIDE":
                                        case "RESVOD":
                                            result = this.SimpleModel.GetEditableLinks(bgHandler, args.ObjectLinks);
                                            break;
                                        case "CHECK_SUMS_DOCUMENT_INSIDE":
                                        case "CHECK2":
                                        case "CHECK3":
                                        case "CHECK4":
                                        case "CHECK5":
                                        case "CHECK_SUMS_BETWEEN_DOCUMENT":
                                        case "CHECK_INSIDE_FORMULA":
                                        case "CHECK_OUTSIDE_FORMULA":
                                            result = this.SimpleModel.GetCheckKSLinks(args.ObjectLinks);
                                            break;
                                        case "AUTOFILL":
                                            result = this.SimpleModel.GetEditableLinks(bgHandler, args.ObjectLinks);
                                            break;
                                        case "CONSOLIDATION":
                                            result = this.SimpleModel.GetEditableLinks(bgHandler, args.ObjectLinks);
                                            break;
                                        case "DELETE_REPORTS_FROM_LIST":
                                        case "DELETE_REPORTS_FROM_RECYCLE":
                                            result = this.SimpleModel.GetDeleteReportLinks(args.ObjectLinks);
                                            break;
                                        case "EDS_SIGN":
                                        case "EDS_INFO":
                                        case "EDS_UNSIGN":
                                        case "CREATE_AND_AUTOFILL":
                                            result = args.ObjectLinks;
                                            break;
                                        case "RESTORE":
                                            // Here the result is the value returned by
                                            // RestoreReports, not a copy of the links.
                                            result = this.SimpleModel.RestoreReports(args.ObjectLinks);
                                            break;
                                        case "EXPORT_TO_WEB":
                                            result = args.ObjectLinks;
                                            break;
                                        case "EXPORT_TO_BARS":
                                        case "EXPORT_TO_86N":
                                            result = args.ObjectLinks;
                                            break;
                                        case "ROUTE_SIGN_LIST":
                                            // Route sign lists are loaded through LoadDataModel
                                            // with the data source, not through SimpleModel.
                                            result = LoadDataModel.GetSignList(this.DataSource, args.ObjectLinks);
                                            break;
                                        case "SHOW_COMMENTS":
                                            result = this.SimpleModel.GetReadableLinks(bgHandler, args.ObjectLinks);
                                            break;
                                        case "SHOW_FILES":
                                            result = this.SimpleModel.GetSavedFormWithFiles(bgHandler, args.ObjectLinks);
                                            break;
                                        case "TEST_CALC_RESULTS":
                                            result = this.SimpleModel.TestCalculationResults(bgHandler, args.ObjectLinks);
                                            break;
                                        default:
                                            // Status changes arrive as STATUS_ followed by the
                                            // target status link; for example, STATUS_12 gives 12,
                                            // which is passed to GetChangeStatusLinks.
                                            // Convert.ToInt32 throws FormatException if what
                                            // remains is not a number.
                                            if (args.OperationCode.StartsWith("STATUS_", StringComparison.InvariantCultureIgnoreCase))
                                            {
                                                var statusLink = Convert.ToInt32(args.OperationCode.Replace("STATUS_", string.Empty));
                                                result = this.SimpleModel.GetChangeStatusLinks(bgHandler, args.ObjectLinks, statusLink);
                                            }
                                            else
                                            {
                                                // Any other code gives a null result.
                                                result = null;
                                            }

                                            break;
                                    }

                                    // The work delegate always reports success; an unknown code
                                    // shows up only as a null result.
                                    return true;
                                });
        }

        /// <summary>
        /// Loads the rights for one saved form. Afterwards it unfreezes the navigation presenter
        /// and passes the original args and the rights to the view; the rights are null if the
        /// model returned none.
        /// </summary>
        protected override void OnLoadDataAdditional(object sender, LoadSavedFormRightsEventArgs args)
        {
            ArgumentsCheck.CheckOnNull(args, @"args");

            ObjectRights rights = null;
            Background.AddAction(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        result = null;
                        rights = this.SimpleModel.GetFormRights(bgHandler, args.SavedFormLink);

                        return true;
                    },
                (s, rs) =>
                    {
                        // Unfreezing happens before the view callback, on every completion.
                        this.TryUnFreezeNavigationPresenter();

                        this.View.AfterLoadSavedFormRights(args, rights);
                    });
        }

        /// <summary>
        /// Runs a single-form operation in two stages. The work delegate only echoes
        /// args.SavedFormLink for four known codes and returns null for any other code. The
        /// completion delegate then acts on the same code.
        /// </summary>
        protected override void OnTaskListSavedFormOperation(object sender, TaskListSavedFormEventArgs args)
        {
            ArgumentsCheck.CheckOnNull(args, "args");

            Background.AddAction(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        switch (args.OperationCode)
                        {
                            case "CALCULATE_BY_MASK":
                            case "OUTPUT_FORMS":
                            case "ANALYSE_REPORT_ROW":
                            case "ANALYSE_REPORT":
                                result = args.SavedFormLink;
                                break;
                            default:
                                result = null;
                                break;
                        }

                        return true;
                    },
                (s, e1) =>
                    {
                        // Navigation is unfrozen on every completion, before any check, so an
                        // unknown code still releases it.
                        this.TryUnFreezeNavigationPresenter();

                        // The completion sender is the background handler; its Result carries the
                        // link echoed by the work delegate.
                        var bgHandler = s as IBackgroundHandler;
                        if (bgHandler != null)
                        {
                            int savedFormLink;
                            // Continues only when Result holds a value whose text parses as an
                            // int. For unknown codes Result is null, so nothing more happens.
                            if (bgHandler.Result != null && int.TryParse(bgHandler.Result.ToString(), out savedFormLink))
                            {
                                switch (args.OperationCode)
                                {
                                    case "CALCULATE_BY_MASK":
                                        {
                                            // Looks up the task-list row for this saved form; if
                                            // no row is found, the follow-up is skipped without
                                            // any message.
                                            var row = this.SimpleModel.GetTaskRowBySavedFormLink(savedFormLink);

                                            if (row != null)
                                            {
                                                // This is an unboxing cast, so LINK_FORM must hold a
                                                // boxed int; DBNull or another numeric type throws
                                                // InvalidCastException.
                                                var linkReport = (int)row["LINK_FORM"];
                                                this.OnCalculateByMaskCompleted(savedFormLink, linkReport);
                                            }
                                        }

                                        break;
                                    case "OUTPUT_FORMS":
                                        {
                                            var row = this.SimpleModel.GetTaskRowBySavedFormLink(savedFormLink);

                                            if (row != null)
                                            {
                                                // Passes the row's LINK_TASK, not the saved-form
                                                // link, with the same unboxing rule as LINK_FORM
                                                // above.
                                                var linkTask = (int)row["LINK_TASK"];
                                                this.OnOutputFormsCompleted(linkTask);
                                            }
                                        }

                                        break;
                                    case "ANALYSE_REPORT_ROW":
                                        {
                                            // Opens the analysis presenter for this saved form in
                                            // FindErrorBySelectedRow mode.
                                            var presenter =
                                                DomainProvider.ResolvePresenter<
                                                    ReportTableAnalysisPresenter>(
                                                        this.DataSource,
                                                        "REPORT_ANALYSIS",
                                                        new ReportTableAnalysisIdentifier
                                                            {
                                                                SavedFormLink = savedFormLink,
                                                                AnalyzeMode = ReportAnalyzeMode.FindErrorBySelectedRow
                                                            });
                                            // Stays null if no row is found, and the presenter is
                                            // then opened with a null view state.
                                            ReportTableAnalysisViewState viewState = null;

                                            var row = this.SimpleModel.GetTaskRowBySavedFormLink(savedFormLink);

                                            if (row != null)
                                            {
                                                // The analysis date is the end of the report's
                                                // period, computed by DateUtils.GetPeriodEnd from
                                                // the row's PERIOD_TYPE, PERIOD_NUMBER and YEAR
                                                // values.
                                                viewState =
                                                    new ReportTableAnalysisViewState
                                                        {
                                                            Date =
                                                                DateUtils.GetPeriodEnd(
                                                                    Convert.ToInt32(
                                                                        row["PERIOD_TYPE"]),
                                                                    Convert.ToInt32(
                                                                        row["PERIOD_NUMBER"]),
                                                                    Convert.ToInt32(row["YEAR"]))
                                                        };
                                            }

                                            presenter.BeginOpen(viewState);
                                        }

                                        break;
                                    case "ANALYSE_REPORT":
                                        {
                                            // Parses Result a second time. It gives the same link
                                            // as the outer check, so this branch runs whenever the
                                            // outer check passed.
                                            if (int.TryParse(bgHandler.Result.ToString(), out savedFormLink))
                                            {
                                                // Works like the row-analysis branch, but opens the
                                                // presenter in Analyze mode.
                                                var presenter =
                                                    DomainProvider.ResolvePresenter<
                                                        ReportTableAnalysisPresenter>(
                                                            this.DataSource,
                                                            "REPORT_ANALYSIS",
                                                            new ReportTableAnalysisIdentifier
                                                                {
                                                                    SavedFormLink = savedFormLink,
                                                                    AnalyzeMode =
                                                                        ReportAnalyzeMode.Analyze
                                                                });
                                                ReportTableAnalysisViewState viewState = null;

                                                var row = this.SimpleModel.GetTaskRowBySavedFormLink(
                                                    savedFormLink);

                                                if (row != null)
                                                {
                                                    viewState =
                                                        new ReportTableAnalysisViewState
                                                            {
                                                                Date =
                                                                    DateUtils.GetPeriodEnd(
                                                                        Convert.ToInt32(
                                                                            row["PERIOD_TYPE"]),
                                                                        Convert.ToInt32(
                                                                            row["PERIOD_NUMBER"]),
                                                                        Convert.ToInt32(
                                                                            row["YEAR"]))
                                                            };
                                                }

                                                presenter.BeginOpen(viewState);
                                            }
                                        }

                                        break;
                                }
                            }
                        }
                    });
        }

        #endregion
    }
}
