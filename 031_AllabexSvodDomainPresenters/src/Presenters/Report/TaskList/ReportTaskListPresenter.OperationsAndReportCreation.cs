/*
 * Drives the report task list's operations and the creation of saved forms. Operation codes from
 * background runs and view events all reach ExecuteOperationAsync, which sends each code to its
 * handler. The creation methods collect the selected writable rows and mark them deselected in the
 * grid. They then either show the creation dialog and raise a CREATE_SAVED_FORMS selecting
 * request, or create the report straight away through ReportCreationTasks. The copy and Excel
 * handlers drop forms that are not yet created (link at or below zero). They then load rights
 * through Model.FillSavedForms before checking IsRead and IsWrite, so that load must come before
 * the rights filter.
 */
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.DomainObjects;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Report.TaskList;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Allabex.Utilities;
using Allabex.Utilities.Serialization;
using Allabex.Core.Controllers;
using Allabex.Core.Views.Abstract;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Meta.DomainObjects;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    public abstract partial class ReportTaskListPresenter<TViewInterface, TModel> : BaseDictionaryPresenter<TViewInterface, TModel, ReportTaskListPresenterDeps<TViewInterface, TModel>>
        where TViewInterface : IReportTaskListView
        where TModel : IReportTaskListModel
    {
        /// <summary>
        /// Intercepts selections coming from the report creation view so that a filled creation
        /// parameter produces a report instead of the dictionary's usual selection handling.
        /// </summary>
        public override async Task OnValuesSelectedAsync(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext, CancellationToken cancellationToken = default)
        {
            // Both conditions must hold: a ReportCreationView with a null ReportCreationParam
            // still falls through to the base handler.
            if (sender is ReportCreationView reportCreationView && reportCreationView.ReportCreationParam != null)
            {
                await Dependencies.ReportCreationTasks.CreateReportAsync(DataSource, ViewContext, Model, reportCreationView.ReportCreationParam);
                // Returning here keeps the base handler from also processing the same selection
                // after the report has been created.
                return;
            }

            // Any other sender, or a creation view without parameters, gets the inherited
            // dictionary selection behaviour.
            await base.OnValuesSelectedAsync(sender, selectedValues, modifyingContext, cancellationToken);
        }

        /// <summary>
        /// Runs a saved-form group operation in the background, setting and then clearing its
        /// display state around the run and turning any failure into a logged, shown error.
        /// </summary>
        public override async Task BackgroundOperationAsync(ObjectGroupOperationEventArgs args, CancellationToken token)
        {
            // Other argument types are ignored silently, because only SavedFormsOperationEventArgs
            // carries an operation code and a list of saved forms.
            if (args is not SavedFormsOperationEventArgs operationEventArgs)
                return;
            try
            {
                // The running-operation caption comes from the model's system messages. With no
                // model it stays null.
                operationEventArgs.OperationName = Model?.GetSystemMessage("RUN");
                await ExecuteOperationAsync((IReportTaskListView)View, operationEventArgs, token);
            }
            catch (Exception e)
            {
                // The exception is both logged and shown, so a failed operation does not propagate
                // out of the background run.
                Logger.Error(e);
                ExceptionUtils.SaveAndShowError(DataSource, Model?.GetSystemMessage("RUN_OPERATION_ERROR"), e);
            }
            finally
            {
                // The finally block runs on success and on failure alike. It leaves the args with
                // no refresh requested and no operation name, whatever the handler set.
                operationEventArgs.RefreshType = RefreshObjectType.None;
                operationEventArgs.OperationName = null;
            }
        }

        /// <summary>
        /// Adapter with the view's event signature. It adds nothing and forwards to the overridable
        /// dispatcher, so subclasses that override ExecuteOperationAsync also affect view-triggered
        /// operations.
        /// </summary>
        private async Task View_ExecuteOperationAsync(IReportTaskListView sender, SavedFormsOperationEventArgs args, CancellationToken token)
        {
            await ExecuteOperationAsync(sender, args, token);
        }

        /// <summary>
        /// Переопределяемый метод. Обработка доп.команд сводных таблиц
        /// </summary>
        public virtual async Task ExecuteOperationAsync(IReportTaskListView sender, SavedFormsOperationEventArgs args, CancellationToken token)
        {
            // Codes that match no case do nothing and raise no error. Cases that read
            // SavedForms[0] need at least one saved form in the args, and the typed cases use
            // GetSavedForms<T> to get the element type their handler needs.
            switch (args.OperationCode)
            {
                // Single-form operation: only the first saved form is copied, even if more were
                // checked.
                case "COPY_REPORT":
                    await CopyReportAsync(args.SavedForms[0], token);
                    break;
                // Multi-form copy starts here; the actual copy happens later in
                // OnFinishCopyReportsAsync once a target is chosen.
                case "COPY_REPORTS":
                    await OnStartCopyReportsAsync(args.SavedForms, token);
                    break;
                case "EXCEL_CLIENT":
                    await OnOpenExcelClientAsync(args.SavedForms, token);
                    break;
                case "DELETE_VERSIONS":
                    await DeleteReportsAsync(args.SavedForms, token);
                    break;
                case "DELETE_NOT_ACTIVE_VERSIONS":
                    await DeleteNotActiveReportsAsync(args.SavedForms, token);
                    break;
                case "DELETE_ALL_VERSIONS":
                    await DeleteAllVersionsAsync(args.SavedForms, token);
                    break;
                case "RESTORE_VERSIONS":
                    await RestoreReportsAsync(args.SavedForms, token);
                    break;
                case "GET_STATUSES":
                    await GetStatusesAsync(args, token);
                    break;
                case "SET_STATUSES":
                    await SetStatusesAsync(args, token);
                    break;
                // The comment text comes from the args' additional values under COMMENT. It falls
                // back to an empty string when that value is absent.
                case "SAVE_STATUSES":
                    await ChangeStatusesAsync(args.SavedForms, args.GetAdditional("COMMENT", string.Empty), token);
                    break;
                // Both notification codes share one handler, which receives the whole args and can
                // tell them apart by OperationCode.
                case "CREATE_NOTIFICATION":
                case "CREATE_NOTIFICATION2":
                    await CreateNotificationsAsync(args, token);
                    break;
                case "IMPORT_IXTEREN":
                    await ImportFromServiceBudgetAsync(args, token);
                    break;
                case "PRINT":
                    await PrintReportsAsync(args.SavedForms, token);
                    break;
                case "PRINT_PREVIEW":
                    await PreviewReportsAsync(args.SavedForms, token);
                    break;
                case "SEND_TO_EARC":
                    await SendToEarcAsync(args.SavedForms, token);
                    break;
                // The four CHECK_KS codes call the same routine and differ only in the CheckKSMode
                // they pass.
                case "CHECK_KS":
                    await TryCheckKSAsync(args.GetSavedForms<SavedFormCheckKSInfo>(), CheckKSMode.OnlyCurrent, token);
                    break;
                case "CHECK_KS_ONE_LEVEL_DOWN":
                    await TryCheckKSAsync(args.GetSavedForms<SavedFormCheckKSInfo>(), CheckKSMode.OneLevelDown, token);
                    break;
                case "CHECK_KS_ALL_LEVELS_DOWN":
                    await TryCheckKSAsync(args.GetSavedForms<SavedFormCheckKSInfo>(), CheckKSMode.AllLevelDown, token);
                    break;
                case "CHECK_KS_FORMULA":
                    await TryCheckKSAsync(args.GetSavedForms<SavedFormCheckKSInfo>(), CheckKSMode.ByFormula, token);
                    break;
                // The MDKS checks support only the current-level and by-formula modes.
                case "CHECK_MDKS":
                    await TryCheckMDKSAsync(args.GetSavedForms<SavedFormCheckKSInfo>(), CheckKSMode.OnlyCurrent, token);
                    break;
                case "CHECK_MDKS_FORMULA":
                    await TryCheckMDKSAsync(args.GetSavedForms<SavedFormCheckKSInfo>(), CheckKSMode.ByFormula, token);
                    break;
                // Batch export and the first eBudget import take no saved forms, only the token.
                case "BATCH_EXPORT":
                    await OnBatchExportAsync(token);
                    break;
                case "IMPORT_FROM_EBUDGET":
                    await ImportFromEbudgetAsync(token);
                    break;
                case "IMPORT_FROM_EBUDGET2":
                    await ImportFromEbudget2Async(args.SavedForms, token);
                    break;
                case "OUTPUT_FORMS":
                    await CalculateOutputFormsAsync(args.SavedForms[0], token);
                    break;
                case "RESVOD":
                    await ReSvodAsync(args.SavedForms[0], token);
                    break;
                // The boolean passed to CalculateResultsAsync is the only difference between plain
                // calculation and calculation followed by a KS check.
                case "CALCULATE_RESULTS":
                    await CalculateResultsAsync(args.GetSavedForms<SavedFormCheckKSInfo>(), false, token);
                    break;
                case "CALCULATE_RESULTS_AND_CHECK_KS":
                    await CalculateResultsAsync(args.GetSavedForms<SavedFormCheckKSInfo>(), true, token);
                    break;
                case "AUTOFILL":
                    await TryAutoFillAsync(args.GetSavedForms<SavedFormCheckKSInfo>(), token);
                    break;
                case "CONSOLIDATION":
                    await TryConsolidateAsync(args.GetSavedForms<SavedFormCheckKSInfo>(), token);
                    break;
                case "CREATE_AND_AUTOFILL":
                    await TryCreateAndAutofillAsync(args.SavedForms, token);
                    break;
                case "CALCULATE_BY_MASK":
                    await CalculateByMaskAsync(args.SavedForms, token);
                    break;
                case "REPORT_SVOD_CALC":
                    await CalcReportsInSmetaAsync(args.SavedForms, token);
                    break;
                case "EDS_SIGN":
                    await TryEdsSignAsync(args.SavedForms, token);
                    break;
                case "EDS_UNSIGN":
                    await TryEdsUnsignAsync(args.SavedForms, token);
                    break;
                // Opens the electronic archive link for the first saved form only.
                case "EARCHIVE":
                    await TryOpenEArchiveLinkAsync(args.SavedForms[0], token);
                    break;
                case "COMPARE_REPORTS":
                    await CompareReportsAsync(args.GetSavedForms<SavedFormOpenInfo>(), token);
                    break;
                case "SHOW_COMMENTS":
                    await ShowSavedFormsCommentsAsync(args.SavedForms, token);
                    break;
            }
        }

        /// <summary>
        /// Builds one DocumentLink per checked grid row from the string form of its LINK_SAVED_FORM
        /// cell.
        /// </summary>
        public List<DocumentLink> GetCheckedLinks()
        {
            return View.GetCheckedRows(true).Select(r => new DocumentLink(r["LINK_SAVED_FORM"].ToString())).ToList();
        }

        public DocumentLink GetActiveLink()
        {
            // Formatting with the invariant culture keeps the link text the same whatever the
            // user's regional settings are.
            return new DocumentLink((Model.BpmsReportIdentifier.SavedFormLink.ToString(CultureInfo.InvariantCulture)));
        }

        public IOutcomeIdentifier GetOutcomeIdentifier()
        {
            // Returns the model's BPMS report identifier itself, the same object GetActiveLink
            // reads its saved-form link from.
            return Model.BpmsReportIdentifier;
        }

        /// <summary>
        /// Скрытие отчетов, которые ещё не созданы
        /// </summary>
        private async Task HideNotCreatedSavedFormsAsync(CancellationToken cancellationToken)
        {
            // Unbinding first keeps the grid from reacting row by row while rows are deleted. Both
            // the success and the error path bind again, so the view is not left unbound.
            View.UnBindData();
            try
            {
                await TaskBuilder.FromAction((p, ct) =>
                {
                    // The flag is cleared before the rows are removed, so the model state matches
                    // what stays visible.
                    Model.LoadNotCreatedSavedForms = false;
                    // Selects rows whose task and saved-form links are both negative. For example,
                    // a row with link_task -3 and link_saved_form -3 is removed, while a row with
                    // link_task 10 and link_saved_form -1 stays.
                    var expression = "[link_task] < 0 and [link_saved_form] < 0";//ничего не должны показывать при LoadNotCreatedSavedForms=false.
                    foreach (DataRow dr in Model.Tasks.Select(expression))
                    {
                        dr.Delete();
                        // AcceptChanges right after Delete removes the row from the table
                        // completely rather than leaving it pending as Deleted.
                        dr.AcceptChanges();
                    }

                    // Versions get the same filter as Tasks, so neither table keeps placeholder
                    // rows.
                    foreach (DataRow dr in Model.Versions.Select(expression))
                    {
                        dr.Delete();
                        dr.AcceptChanges();
                    }
                }).RunInViewContext(ViewContext, "Скрытие отчетов...");
                View.BindData();
            }
            catch (Exception exc)
            {
                View.BindData();
                // An error is reported only after rebinding, so the user still sees a usable grid
                // behind the message.
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при скрытии отчетов", exc);
            }

        }

        /// <summary>
        /// Показ отчетов, которые ещё не созданы
        /// </summary>
        private async Task ShowNotCreatedSavedFormsAsync(CancellationToken cancellationToken)
        {
            try
            {
                // The model loads the placeholder rows inside the view context, which shows the
                // RUN_SHOW system message while it works.
                await RunInViewContext(async (ct) =>
                {
                    // The view is refreshed only when the model reports a change. A false result
                    // leaves the grid untouched.
                    if (await Model.ShowNotCreatedSavedFormsAsync(ct))
                    {
                        // The cast assumes the concrete ReportTaskListView; the refresh is pushed
                        // to a pool thread and honours the token.
                        await Task.Run(() => ((ReportTaskListView)View).UpdateView(), ct);
                    }
                }, Model.GetSystemMessage("RUN_SHOW"), cancellationToken);
            }
            catch (Exception exc)
            {
                // Failures, including cancellation surfacing as an exception, are shown with the
                // F_SHOW_NOT_CREATED_REPORTS message.
                ExceptionUtils.SaveAndShowError(DataSource, Model.GetSystemMessage("F_SHOW_NOT_CREATED_REPORTS"), exc);
            }
        }

        /// <summary>
        /// Отображение окна с комментариями к SavedForm
        /// </summary>
        private async Task ShowSavedFormsCommentsAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
        {
            // Opens a short-header window titled with the comments caption. The identifier wraps
            // the whole list of saved forms, so all selected forms go to one window.
            await SavedFormShowCommentsPresenterRunner.OpenAndBuildAsync(
                    DataSource,
                    outcomeIdentifier: new SavedFormShowCommentsIdentifier(savedForms),
                    frameType: FrameType.WindowShortHeader,
                    overrideViewContext: new ViewContextOverride { FrameInfo = new FrameInfo { Text = "Комментарии" } },
                    cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Creates a report from only the first selected writable row. It rebuilds the creation
        /// presenter for that row's form, then takes the dialog-or-direct route chosen by the model
        /// type and configuration.
        /// </summary>
        private async Task CreateOneReportAsync(ReportCreationPresenter creationPresenter, DictionaryList selectedValues, CancellationToken cancellationToken)
        {
            // These casts read the multiclosing date and state as non-null values. Both tooltip
            // texts are built once, before the loop, from the version's form code.
            var mcClosingDate = (DateTime)Model.VersionData.MulticlosingStateDateTime;
            var mcClosingState = (MultiClosingState)Model.VersionData.MulticlosingState;
            var formCode = Convert.ToString(Model.VersionData.FormCode);
            var deselectText = MulticlosingMessageBuilder.BuildSkipInReportCalculationMessage(mcClosingDate, mcClosingState, formCode);
            var selectText = MulticlosingMessageBuilder.BuildSelectInReportCalculationMessage(mcClosingDate, formCode);

            // Keeps the first selected row, which later supplies the key values for the creation
            // presenter. If nothing is selected, data is null and no form is created.
            var data = (DataRow<BaseSavedFormCheckKSInfo>)selectedValues.FirstOrDefault(i => i.IsSelected);

            var savedForms = new List<ISavedFormInfo>();
            // Cancellation is checked before any row's selection state is changed, and again
            // before the presenter is reloaded.
            cancellationToken.ThrowIfCancellationRequested();
            if (data != null)
            {
                // Only the first selected writable row is used, and the loop stops at the first match.
                // Later writable rows are ignored, which is what makes this the single-report
                // path.
                foreach (DataRow<BaseSavedFormCheckKSInfo> row in selectedValues.Where(i => i.IsSelected))
                {
                    if (row.IsWrite)
                    {
                        // A row is skipped when ForkEdit is on and the state falls in the Closed
                        // to Archived range, both ends included. For example, ForkEdit true with
                        // state Archived gives deselect-only control and the skip tooltip, while
                        // ForkEdit false gives select-or-deselect with the select tooltip whatever
                        // the state.
                        var isSkipped = Model.ForkEdit &&
                                        mcClosingState >= MultiClosingState.Closed &&
                                        mcClosingState <= MultiClosingState.Archived;
                        row.SetSelectionState(isSkipped
                                ? DataRowSelectionControl.DeselectEnabled
                                : DataRowSelectionControl.DeselectOrSelectEnabled,
                            isSelected: false,
                            tooltipText: isSkipped
                                ? deselectText
                                : selectText);
                        // Only the four link and code fields are copied into a new info object, so
                        // later changes to its FormCode do not touch the row value.
                        savedForms = [
                            new BaseSavedFormCheckKSInfo
                            {
                                FormCode = row.RowValue.FormCode,
                                SavedFormLink = row.RowValue.SavedFormLink,
                                VersionLink = row.RowValue.VersionLink,
                                TaskLink = row.RowValue.TaskLink
                            }
                        ];
                        break;
                    }
                }
            }
            cancellationToken.ThrowIfCancellationRequested();
            // With no writable selected row, the list is empty and the method ends without opening
            // any dialog.
            if (savedForms.Count > 0)
            {

                SavedFormCheckKSInfo selectedValue;

                // Key values come from the typed row when the list has a typed list or no typed
                // item type. Otherwise they come from the list's SelectedValue and
                // SelectedKeyNames.
                if (data != null && (selectedValues.TypedList != null || (selectedValues.TypedItemType == null)))
                {
                    selectedValue = new SavedFormCheckKSInfo((BaseSavedFormCheckKSInfo)data.GetRowKeyValues(), data.KeyNames);
                    // CheckLevelDown and CheckOnlyStructureElements are copied separately from the
                    // row's key object after construction.
                    selectedValue.CheckLevelDown = ((BaseSavedFormCheckKSInfo)data.GetRowKeyValues()).CheckLevelDown;
                    selectedValue.CheckOnlyStructureElements = ((BaseSavedFormCheckKSInfo)data.GetRowKeyValues()).CheckOnlyStructureElements;
                }
                else
                {
                    selectedValue = new SavedFormCheckKSInfo(selectedValues.SelectedValue, selectedValues.SelectedKeyNames);
                }

                selectedValue.FormCode = savedForms[0].FormCode;
                // A form code of UNDEFINED, in any letter case, stops creation before the
                // presenter is reloaded.
                if (string.Equals("UNDEFINED", selectedValue.FormCode, StringComparison.InvariantCultureIgnoreCase))
                {
                    return;
                }

                // The filter returns true unless the node's IsExpandAll is true and the flag is
                // false. For example, IsExpandAll false gives true, while IsExpandAll true with
                // the flag false gives false.
                await creationPresenter.ReLoadWithSelectedFormAsync(selectedValue, (bto, b) => !bto.IsExpandAll.ToBoolean() || b, DataSource,
                    cancellationToken: cancellationToken);

                await creationPresenter.SetStructureSignFreeAsync(DataSource, Model, cancellationToken: cancellationToken);


                // Uses an as-cast, so view is null if the creation presenter's view is a different
                // type. The later ModalResult reads depend on that type.
                var view = creationPresenter.View as ReportTaskListReportCreationView;
                // Only the Giga and OneClosing model types are handled. For any other model the
                // method does nothing after reloading the presenter.
                if (Model is IGigaReportTaskListModel macVersionReportModel)
                {

                    // A missing LinkVersion becomes -1, which fails the non-negative test and
                    // skips the existing-parameters branch.
                    var linkVersion = ((ReportCreationParam)creationPresenter.Model.ReportCreationParam).LinkVersion ?? (decimal)-1;
                    if (linkVersion >= 0 && (macVersionReportModel.CheckExistingCreationParams(linkVersion)))
                    {
                        await creationPresenter.View.ShowModalAsync(cancellationToken);

                        // Any result other than Ok ends the flow without a request. On Ok, the
                        // form code picked in the dialog replaces the row's code before
                        // CREATE_SAVED_FORMS is raised.
                        if (view.ModalResult == ModalResult.Ok)
                        {
                            savedForms[0].FormCode = ((ReportCreationParam)creationPresenter.Model.ReportCreationParam).FormCode;
                            await ((BaseAsyncPresenter<TViewInterface, ReportTaskListPresenterDeps<TViewInterface, TModel>>)this).OnValuesSelectingAsync(new SelectingViewEventArgs("CREATE_SAVED_FORMS", savedForms), cancellationToken);
                        }
                    }
                    else if (macVersionReportModel.MacConfig.IsCalcPeriodSelectionEnabled())
                    {
                        // Only the last MAC version is checked. If it is not an IMacVersion, the
                        // period check is skipped and the dialog opens anyway.
                        var version = (await DataSource.GetModelAsync<IMacVersionModel>(cancellationToken)).GetLastVersion();
                        if (version is IMacVersion macVersion)
                        {
                            // The version's closing date must fall within the last version's
                            // calculation period as judged by IsBetween. Otherwise a warning is
                            // shown and creation stops.
                            if (!((DateTime)((IReportTaskListModel)Model).VersionData.ClosingDate).IsBetween(macVersion.PeriodBegin, macVersion.PeriodEnd))
                            {
                                await ChooseBox.ShowAsync("Срок формы не попадает в период расчета версии.", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);

                                return;
                            }
                        }

                        await creationPresenter.View.ShowModalAsync(cancellationToken);

                        if (view.ModalResult == ModalResult.Ok)
                        {
                            savedForms[0].FormCode = ((ReportCreationParam)creationPresenter.Model.ReportCreationParam).FormCode;
                            await ((BaseAsyncPresenter<TViewInterface, ReportTaskListPresenterDeps<TViewInterface, TModel>>)this).OnValuesSelectingAsync(new SelectingViewEventArgs("CREATE_SAVED_FORMS", savedForms), cancellationToken);
                        }
                    }
                    else
                    {
                        // Without existing parameters and without period selection, the report is
                        // created directly from the presenter's current parameters and no dialog
                        // is shown.
                        await Dependencies.ReportCreationTasks.CreateReportAsync(creationPresenter.DataSource, creationPresenter.ViewContext, Model, creationPresenter.Model.ReportCreationParam, cancellationToken: cancellationToken);
                    }
                }
                else if (Model is IOneClosingReportTaskListModel macReportModel)
                {
                    var linkVersion = ((ReportCreationParam)creationPresenter.Model.ReportCreationParam).LinkVersion ?? (decimal)-1;
                    if (linkVersion >= 0 && (macReportModel.CheckExistingCreationParams(linkVersion)))
                    {
                        await creationPresenter.View.ShowModalAsync(cancellationToken);

                        if (view.ModalResult == ModalResult.Ok)
                        {
                            savedForms[0].FormCode = ((ReportCreationParam)creationPresenter.Model.ReportCreationParam).FormCode;
                            await ((BaseAsyncPresenter<TViewInterface, ReportTaskListPresenterDeps<TViewInterface, TModel>>)this).OnValuesSelectingAsync(new SelectingViewEventArgs("CREATE_SAVED_FORMS", savedForms), cancellationToken);
                        }
                    }
                    else if (macReportModel.MacConfig.IsCalcPeriodSelectionEnabled())
                    {
                        var version = (await DataSource.GetModelAsync<IMacVersionModel>(cancellationToken)).GetLastVersion();
                        if (version is IMacVersion macVersion)
                        {
                            if (!((DateTime)((IReportTaskListModel)Model).VersionData.ClosingDate).IsBetween(macVersion.PeriodBegin, macVersion.PeriodEnd))
                            {
                                await ChooseBox.ShowAsync("Срок формы не попадает в период расчета версии.", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);

                                return;
                            }
                        }

                        await creationPresenter.View.ShowModalAsync(cancellationToken);

                        if (view.ModalResult == ModalResult.Ok)
                        {
                            savedForms[0].FormCode = ((ReportCreationParam)creationPresenter.Model.ReportCreationParam).FormCode;
                            await ((BaseAsyncPresenter<TViewInterface, ReportTaskListPresenterDeps<TViewInterface, TModel>>)this).OnValuesSelectingAsync(new SelectingViewEventArgs("CREATE_SAVED_FORMS", savedForms), cancellationToken);
                        }
                    }
                    else
                    {
                        await Dependencies.ReportCreationTasks.CreateReportAsync(creationPresenter.DataSource, creationPresenter.ViewContext, Model, creationPresenter.Model.ReportCreationParam, cancellationToken: cancellationToken);
                    }
                }
            }
        }

        /// <summary>
        /// The multi-row counterpart of CreateOneReportAsync. It collects every selected writable
        /// row, marks each deselected and creates them together, with every form taking the form
        /// code chosen in one dialog.
        /// </summary>
        private async Task CreateFewReportsAsync(ReportCreationPresenter creationPresenter, DictionaryList selectedValues, CancellationToken cancellationToken)
        {
            var mcClosingDate = (DateTime)Model.VersionData.MulticlosingStateDateTime;
            var mcClosingState = (MultiClosingState)Model.VersionData.MulticlosingState;
            var formCode = Convert.ToString(Model.VersionData.FormCode);
            var deselectText = MulticlosingMessageBuilder.BuildSkipInReportCalculationMessage(mcClosingDate, mcClosingState, formCode);
            var selectText = MulticlosingMessageBuilder.BuildSelectInReportCalculationMessage(mcClosingDate, formCode);

            var savedForms = new List<ISavedFormInfo>();
            // Cast throws if a selected item is not a DataRow of BaseSavedFormCheckKSInfo. Unlike
            // the single-row path, no cancellation check is made here.
            foreach (DataRow<BaseSavedFormCheckKSInfo> row in selectedValues.Where(i => i.IsSelected).Cast<DataRow<BaseSavedFormCheckKSInfo>>())
            {
                if (row.IsWrite)
                {
                    // Uses the same skip rule as the single-row path, applied to each writable
                    // row. All rows share the version-level state, so they all get the same
                    // selection control and tooltip.
                    var isSkipped = Model.ForkEdit &&
                                    mcClosingState >= MultiClosingState.Closed &&
                                    mcClosingState <= MultiClosingState.Archived;

                    row.SetSelectionState(isSkipped
                            ? DataRowSelectionControl.DeselectEnabled
                            : DataRowSelectionControl.DeselectOrSelectEnabled,
                        isSelected: false,
                        tooltipText: isSkipped
                            ? deselectText
                            : selectText);
                    savedForms.Add(new BaseSavedFormCheckKSInfo() { FormCode = row.RowValue.FormCode, SavedFormLink = row.RowValue.SavedFormLink, VersionLink = row.RowValue.VersionLink, TaskLink = row.RowValue.TaskLink });
                }
            }

            // No writable rows means no dialog and no creation.
            if (savedForms.Count > 0)
            {
                if (Model is IGigaReportTaskListModel macReportModel)
                {

                    var linkVersion = ((ReportCreationParam)creationPresenter.Model.ReportCreationParam).LinkVersion ?? (decimal)-1;
                    var view = creationPresenter.View as ReportTaskListReportCreationView;
                    // A non-negative LinkVersion with existing creation parameters opens the
                    // dialog with the parameters already reset.
                    if (linkVersion >= 0 && (macReportModel.CheckExistingCreationParams(linkVersion)))
                    {

                        // In this branch the parameters are reset before the modal is shown.
                        var rparam = creationPresenter.Model.ReportCreationParam;
                        // The reset clears the task link, the level-down and structure-only
                        // checks, the active, single and read-only flags, and sets FormVersion to
                        // 5.
                        rparam.TaskLink = 0;
                        rparam.CheckLevelDown = false;
                        rparam.ActiveFlag = 0;
                        rparam.Single = 0;
                        rparam.IsReadOnlyVersion = false;
                        ((ReportCreationParam)rparam).CheckOnlyStructureElements = false;
                        ((ReportCreationParam)rparam).FormVersion = 5;

                        await creationPresenter.View.ShowModalAsync(cancellationToken);

                        if (view.ModalResult == ModalResult.Ok)
                        {
                            // The single form code chosen in the dialog is written onto every
                            // collected form before the CREATE_SAVED_FORMS request.
                            savedForms.ForEach(x => x.FormCode = ((ReportCreationParam)creationPresenter.Model.ReportCreationParam).FormCode);
                            await ((BaseAsyncPresenter<TViewInterface, ReportTaskListPresenterDeps<TViewInterface, TModel>>)this).OnValuesSelectingAsync(new SelectingViewEventArgs("CREATE_SAVED_FORMS", savedForms), cancellationToken);
                        }
                    }
                    else if (macReportModel.MacConfig.IsCalcPeriodSelectionEnabled() && macReportModel.CheckExistingCreationParams(linkVersion) ||
                        macReportModel.MacConfig.IsCalcPeriodSelectionEnabled() == false && macReportModel.CheckExistingCreationParams(linkVersion) == false)
                    {
                        // Before the dialog opens, the closing date is checked against the last
                        // version's period, as in the single-row path.
                        var version = (await DataSource.GetModelAsync<IMacVersionModel>(cancellationToken)).GetLastVersion();
                        if (version is IMacVersion macVersion)
                        {
                            if (!((DateTime)((IReportTaskListModel)Model).VersionData.ClosingDate).IsBetween(macVersion.PeriodBegin, macVersion.PeriodEnd))
                            {
                                await ChooseBox.ShowAsync("Срок формы не попадает в период расчета версии.", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);

                                return;
                            }
                        }

                        await creationPresenter.View.ShowModalAsync(cancellationToken);

                        if (view.ModalResult == ModalResult.Ok)
                        {
                            savedForms.ForEach(x => x.FormCode = ((ReportCreationParam)creationPresenter.Model.ReportCreationParam).FormCode);
                            await ((BaseAsyncPresenter<TViewInterface, ReportTaskListPresenterDeps<TViewInterface, TModel>>)this).OnValuesSelectingAsync(new SelectingViewEventArgs("CREATE_SAVED_FORMS", savedForms), cancellationToken);
                        }
                    }
                    else
                    {
                        // Direct creation uses only the presenter's current ReportCreationParam.
                        // The collected forms list is not passed on.
                        await Dependencies.ReportCreationTasks.CreateReportAsync(creationPresenter.DataSource, creationPresenter.ViewContext, Model, creationPresenter.Model.ReportCreationParam, cancellationToken: cancellationToken);
                    }
                }
                else if (Model is IOneClosingReportTaskListModel macVersionReportModel)
                {
                    var linkVersion = ((ReportCreationParam)creationPresenter.Model.ReportCreationParam).LinkVersion ?? (decimal)-1;
                    var view = creationPresenter.View as ReportTaskListReportCreationView;
                    if (linkVersion >= 0 && (macVersionReportModel.CheckExistingCreationParams(linkVersion)))
                    {
                        await creationPresenter.View.ShowModalAsync(cancellationToken);

                        if (view.ModalResult == ModalResult.Ok)
                        {
                            savedForms.ForEach(x => x.FormCode = ((ReportCreationParam)creationPresenter.Model.ReportCreationParam).FormCode);
                            await ((BaseAsyncPresenter<TViewInterface, ReportTaskListPresenterDeps<TViewInterface, TModel>>)this).OnValuesSelectingAsync(new SelectingViewEventArgs("CREATE_SAVED_FORMS", savedForms), cancellationToken);
                        }
                    }
                    else if (macVersionReportModel.MacConfig.IsCalcPeriodSelectionEnabled() && macVersionReportModel.CheckExistingCreationParams(linkVersion) ||
                        macVersionReportModel.MacConfig.IsCalcPeriodSelectionEnabled() == false && macVersionReportModel.CheckExistingCreationParams(linkVersion) == false)
                    {
                        var version = (await DataSource.GetModelAsync<IMacVersionModel>(cancellationToken)).GetLastVersion();
                        if (version is IMacVersion macVersion)
                        {
                            if (!((DateTime)((IReportTaskListModel)Model).VersionData.ClosingDate).IsBetween(macVersion.PeriodBegin, macVersion.PeriodEnd))
                            {
                                await ChooseBox.ShowAsync("Срок формы не попадает в период расчета версии.", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);

                                return;
                            }
                        }

                        await creationPresenter.View.ShowModalAsync(cancellationToken);

                        if (view.ModalResult == ModalResult.Ok)
                        {
                            // Here the reset is applied after the dialog returns Ok and before the
                            // form codes are copied, so it overrides those fields from the
                            // dialog's result.
                            var rparam = creationPresenter.Model.ReportCreationParam;
                            rparam.TaskLink = 0;
                            rparam.CheckLevelDown = false;
                            rparam.ActiveFlag = 0;
                            rparam.Single = 0;
                            rparam.IsReadOnlyVersion = false;
                            ((ReportCreationParam)rparam).CheckOnlyStructureElements = false;
                            ((ReportCreationParam)rparam).FormVersion = 5;
                            savedForms.ForEach(x => x.FormCode = ((ReportCreationParam)creationPresenter.Model.ReportCreationParam).FormCode);
                            await ((BaseAsyncPresenter<TViewInterface, ReportTaskListPresenterDeps<TViewInterface, TModel>>)this).OnValuesSelectingAsync(new SelectingViewEventArgs("CREATE_SAVED_FORMS", savedForms), cancellationToken);
                        }
                    }
                    else
                    {
                        // As in the Giga branch, the remaining combination creates the report
                        // directly with no dialog.
                        await Dependencies.ReportCreationTasks.CreateReportAsync(creationPresenter.DataSource, creationPresenter.ViewContext, Model, creationPresenter.Model.ReportCreationParam, cancellationToken: cancellationToken);
                    }
                }
            }
        }

        /// <summary>
        /// Protocol cell writer for created saved forms. It returns true only when it has written
        /// an HTML link cell for the LINK_SAVED_FORM column, and false to leave the cell unhandled.
        /// </summary>
        private bool CreateSavedFormsProtocolCellWriter(StringBuilder protocol, string columnKey, object value)
        {
            // All conditions must hold: a builder, the column key matched ignoring case, a
            // non-empty value, and an integer parse. For example, value 123 is written as an
            // anchor to R_SAVED_FORM;123, while 12.5 or an empty value returns false.
            if ((protocol != null) && string.Equals("LINK_SAVED_FORM", columnKey, StringComparison.InvariantCultureIgnoreCase) && !value.IsNullOrDBNullOrEmpty() && int.TryParse(value.ToString(), out var num))
            {
                protocol.AppendFormat("<td><a href=\"R_SAVED_FORM;{0}\">Открыть</a></td>", num);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Копирование недоступно, если savedForm не создан
        /// </summary>
        private async Task CopyReportAsync(ISavedFormInfo savedForm, CancellationToken cancellationToken)
        {
            // A link of zero or below marks a form that is not created yet. The user is warned and
            // nothing is loaded.
            if (savedForm.SavedFormLink <= 0)
            {
                await ChooseBox.ShowAsync("Копирование недоступно для несозданного отчета" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM,
                    "Внимание",
                    ChooseBoxButtons.Ok,
                    ChooseIcons.Warning,
                    cancellationToken);
                return;
            }

            try
            {
                // FillSavedForms runs inside the view context and must complete before IsRead and
                // IsWrite are read below.
                await TaskBuilder
                    .FromAction(_ =>
                    {
                        Model.FillSavedForms([savedForm]);
                    })
                    .RunInViewContext(ViewContext, "Копирование отчета...");

                // Both read and write rights are needed. Either one alone gets the no-rights
                // warning.
                if (savedForm.IsRead && savedForm.IsWrite)
                {
                    // The new identifier gets a fake link of its own and keeps the source form's
                    // link in CopyLink, so the source saved form is left unchanged.
                    var reportIdentifier = new ReportIdentifier
                    {
                        SavedFormLink = SvodConstants.GetFakeLink(),
                        CopyLink = savedForm.SavedFormLink
                    };

                    var viewContext =
                        new ViewContextOverride
                        {
                            FrameInfo = new FrameInfo { Text = "Форма: " + savedForm.FormCode }
                        };

                    // The form opens with the saved form's own DataSource and a caption built from
                    // its form code.
                    await SavedFormTasks.OpenSavedFormInternalAsync(savedForm.DataSource, reportIdentifier, viewContext: viewContext, cancellationToken: cancellationToken);
                }
                else
                {
                    await ChooseBox.ShowAsync("Нет прав на просмотр/редактирование формы",
                        "Внимание",
                        ChooseBoxButtons.Ok,
                        ChooseIcons.Warning,
                        cancellationToken);
                }
            }
            catch (Exception exc)
            {
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при копировании отчета", exc);
            }
        }

        /// <summary>
        /// Запуск процесса копирования отчётов
        /// </summary>
        private async Task OnStartCopyReportsAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
        {
            // Forms that are not yet created are dropped silently as long as at least one created
            // form remains. The warning appears only when none remain.
            var formsToCopy = savedForms.Where(sf => sf.SavedFormLink > 0).ToList();
            if (formsToCopy.Count == 0)
            {
                await ChooseBox.ShowAsync("Копирование недоступно для несозданных отчетов" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM,
                    "Внимание",
                    ChooseBoxButtons.Ok,
                    ChooseIcons.Warning,
                    cancellationToken);
                return;
            }

            try
            {
                await TaskBuilder
                    .FromAction(_ =>
                    {
                        // Rights are loaded only for the created forms, which are the only forms
                        // passed on.
                        Model.FillSavedForms(formsToCopy);
                    })
                    .RunInViewContext(ViewContext, "Копирование отчетов...");

                var ableToForkEditSavedForms =
                    formsToCopy
                        .Where(sf => sf.IsRead && sf.IsWrite)
                        .ToList();

                if (ableToForkEditSavedForms.Count > 0)
                {
                    // Forms with both rights go out as a COPY_REPORTS selecting request. Forms
                    // without rights are dropped without a message while at least one qualifies.
                    await ((BaseAsyncPresenter<TViewInterface, ReportTaskListPresenterDeps<TViewInterface, TModel>>)this).OnValuesSelectingAsync(new SelectingViewEventArgs("COPY_REPORTS", ableToForkEditSavedForms), cancellationToken);
                }
                else
                {
                    await ChooseBox.ShowAsync("Нет прав на копирование форм",
                        "Внимание",
                        ChooseBoxButtons.Ok,
                        ChooseIcons.Warning,
                        cancellationToken);
                }
            }
            catch (Exception exc)
            {
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при копировании отчетов", exc);
            }
        }

        /// <summary>
        /// Завершение процесса копирования (начинать копировать после выбора версии)
        /// </summary>
        private async Task OnFinishCopyReportsAsync(List<ISavedFormInfo> savedForms, Allabex.Core.Collections.SerializableDictionary<string> selectedValue, CancellationToken cancellationToken)
        {
            try
            {
                // The target comes from the selected values' LINK_PF and PF_ABBR. Every saved
                // form's link goes into one identifier, so the copy runs as a single forked save
                // opened in a window.
                var reportIdentifier = new ReportIdentifier
                {
                    LINK_PF = selectedValue.GetString("LINK_PF"),
                    PF_ABBR = selectedValue.GetString("PF_ABBR"),
                    SavedFormLinks = savedForms.Select(sf => sf.SavedFormLink).ToList(),
                    FrameType = FrameType.Window,
                };
                // The fork-save is started inside the view context with the RUN_COPY caption.
                // Errors are shown with the F_COPY system message.
                await TaskBuilder.FromAction(p => Model.ForkReportSaveAsync(reportIdentifier, p, cancellationToken)).RunInViewContext(ViewContext, Model.GetSystemMessage("RUN_COPY"));
            }
            catch (Exception exc)
            {
                ExceptionUtils.SaveAndShowError(DataSource, Model.GetSystemMessage("F_COPY"), exc);
            }
        }

        /// <summary>
        /// Excel-клиент недоступен для РРО и для несозданных отчетов
        /// </summary>
        private async Task OnOpenExcelClientAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
        {
            // The view itself must implement IExcelClientView. Otherwise the operation stops with
            // a warning before any form is examined.
            if (!(View is IExcelClientView excelClientView))
            {
                await ChooseBox.ShowAsync("Excel-клиент недоступен",
                    "Внимание",
                    ChooseBoxButtons.Ok,
                    ChooseIcons.Warning,
                    cancellationToken);
                return;
            }
            // Works like the copy handler: forms that are not created are filtered out, and the
            // user is warned only when none are left.
            var excelForms = savedForms.Where(sf => sf.SavedFormLink > 0).ToList();
            if (excelForms.Count == 0)
            {
                await ChooseBox.ShowAsync("Excel-клиент недоступен для несозданных отчетов" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM,
                    "Внимание",
                    ChooseBoxButtons.Ok,
                    ChooseIcons.Warning,
                    cancellationToken);
                return;
            }

            try
            {
                await TaskBuilder
                    .FromAction(_ =>
                    {
                        Model.FillSavedForms(excelForms);
                    })
                    .RunInViewContext(ViewContext, "Открытие excel-клиента...");

                // The rights filter runs before the RRO filter, so the no-rights message takes
                // priority when no form is both readable and writable.
                var ableToForkEditSavedForms =
                    excelForms
                        .Where(sf => sf.IsRead && sf.IsWrite)
                        .ToList();

                if (ableToForkEditSavedForms.Count > 0)
                {
                    // RRO forms are filtered out before the client is opened.
                    ableToForkEditSavedForms =
                        ableToForkEditSavedForms
                            .Where(sf => !string.Equals("RRO", sf.FormCode, StringComparison.InvariantCultureIgnoreCase))
                            .ToList();

                    if (ableToForkEditSavedForms.Count > 0)
                    {
                        // The filtered list is passed on here.
                        await OnOpenExcelClientInternalAsync(excelClientView, ableToForkEditSavedForms, cancellationToken);
                    }
                    else
                    {
                        // Reached when every form the user could edit is an RRO form.
                        await ChooseBox.ShowAsync("Редактирование РРО не доступно в excel-клиенте",
                            "Внимание",
                            ChooseBoxButtons.Ok,
                            ChooseIcons.Warning,
                            cancellationToken);
                    }
                }
                else
                {
                    await ChooseBox.ShowAsync("Нет прав на редактирование форм",
                        "Внимание",
                        ChooseBoxButtons.Ok,
                        ChooseIcons.Warning,
                        cancellationToken);
                }
            }
            catch (Exception exc)
            {
                // Errors from loading rights or opening the client are shown with a single message
                // for the Excel client.
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при открытии excel-клиента", exc);
            }
        }
    }
}
