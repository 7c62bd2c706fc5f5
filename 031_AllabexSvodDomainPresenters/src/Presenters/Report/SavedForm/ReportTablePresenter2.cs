/*
 * Presents one table of a saved report form. It answers the table view's requests by loading
 * sidewall, group and dictionary data, editing cells, running group and data operations, printing,
 * analysis and column permissions through ReportTableModel2, and reports back through the view's
 * After... callbacks. Long work goes through BeginBackgroundCommand: the worker lambda fills the
 * event args or captured locals, and the OnCompleted, OnFailed and OnTerminate callbacks update
 * the view. The parent ReportPresenter2, found by the saved form link, supplies the report view
 * whose edit state, change flag and group-operation bracket this table drives.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text;

using Allabex.Core;
using Allabex.Core.Addins;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.Utils;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;

using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainObjects.MetaData;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.DomainObjects.Items;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.Options;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Options;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Structures.ReportStruct;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.AddinManager;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Utils.Presenters;
using Allabex.Svod.Utils.Structures;

using Allabex.Reports.DomainControllers;
using Allabex.Smeta.SvodIntegration;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm
{
    /// <summary>
    /// Glue between IReportTableView2 and ReportTableModel2 for a single report table. It keeps no
    /// fields of its own: state lives in SimpleModel, in the view, or in locals captured by
    /// background lambdas between the worker and its completion callbacks.
    /// </summary>
    public class ReportTablePresenter2 : BaseSvodSimplePresenter<IReportTableView2, ReportTableModel2>
    {
        /// <summary>
        /// Wires every view request to its handler after the base subscriptions. The set must match
        /// UnsubscribeFromViewEvents one for one, or a reopened view gets handlers twice or keeps
        /// this presenter alive after close.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.SidewallRequest += View_SidewallRequest;
            View.GroupRequest += View_GroupRequest;
            View.UniDictRequest += View_UniDictRequest;
            View.OpenUniDict += View_OpenUniDict;
            View.RowAnalyze += View_RowAnalyze;
            View.CellAnalyze += View_CellAnalyze;
            View.ReportAnalyze += ViewReportAnalyze;
            View.CellCalcAnalyze += View_CellCalcAnalyze;
            View.Edit += View_Edit;
            View.GroupOperation += View_GroupOperation;
            View.CopyColumn += View_CopyColumn;
            View.ChangeSidewallVisible += View_ChangeSidewallVisible;
            View.Paste += View_Paste;
            View.LoadGroup += View_LoadGroup;
            View.DeleteGroup += View_DeleteGroup;
            View.ReportReadOnlyStateRequest += View_ReportReadOnlyStateRequest;
            View.ChangesStateRequest += View_ChangesStateRequest;
            View.DeleteReportRows += View_DeleteRows;
            View.LoadKS += View_LoadKS;
            View.LoadColumnRights += View_LoadColumnRights;
            View.SaveColumnRights += View_SaveColumnRights;
            View.SharedOptionChanged += View_SharedOptionChanged;
            View.CleanReportTableColumn += View_CleanReportTableColumn;
            View.PrepareSelectSidewallCell += View_PrepareSelectSidewallCell;
            View.PrepareSelectGroupCell += View_PrepareSelectGroupCell;
            View.PrepareSelectDataCell += View_PrepareSelectDataCell;
            View.ModifyReportTableCell += View_ModifyReportTableCell;

            View.LoadReportTableInfo += View_LoadReportTableInfo;

            View.ReportTableGroupOperation += View_ReportTableGroupOperation;
        }

        /// <summary>
        /// Detaches the same handlers that SubscribeToViewEvents attached, in a slightly different
        /// order, which does not matter for delegate removal, and then lets the base class detach
        /// its own.
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            View.SidewallRequest -= View_SidewallRequest;
            View.GroupRequest -= View_GroupRequest;
            View.UniDictRequest -= View_UniDictRequest;
            View.OpenUniDict -= View_OpenUniDict;
            View.RowAnalyze -= View_RowAnalyze;
            View.CellAnalyze -= View_CellAnalyze;
            View.ReportAnalyze -= ViewReportAnalyze;
            View.CellCalcAnalyze -= View_CellCalcAnalyze;
            View.Edit -= View_Edit;
            View.GroupOperation -= View_GroupOperation;
            View.CopyColumn -= View_CopyColumn;
            View.ChangeSidewallVisible -= View_ChangeSidewallVisible;
            View.Paste -= View_Paste;
            View.LoadGroup -= View_LoadGroup;
            View.DeleteGroup -= View_DeleteGroup;
            View.ReportReadOnlyStateRequest -= View_ReportReadOnlyStateRequest;
            View.ChangesStateRequest -= View_ChangesStateRequest;
            View.LoadKS -= View_LoadKS;
            View.DeleteReportRows -= View_DeleteRows;
            View.LoadColumnRights -= View_LoadColumnRights;
            View.SaveColumnRights -= View_SaveColumnRights;
            View.SharedOptionChanged -= View_SharedOptionChanged;
            View.CleanReportTableColumn -= View_CleanReportTableColumn;
            View.PrepareSelectSidewallCell -= View_PrepareSelectSidewallCell;
            View.PrepareSelectGroupCell -= View_PrepareSelectGroupCell;
            View.PrepareSelectDataCell -= View_PrepareSelectDataCell;
            View.ModifyReportTableCell -= View_ModifyReportTableCell;
            View.LoadReportTableInfo -= View_LoadReportTableInfo;
            View.ReportTableGroupOperation -= View_ReportTableGroupOperation;

            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// Chooses which presenter serves a selection dialog opened from this table. The three RRO
        /// normative-act relations and the HTML template relation go to the generic dictionary
        /// presenter, column-group selection goes to print options built on this table's
        /// description, and every other relation falls to the universal dictionary item selector.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                case SvodViewsRelations.DICTIONARY_RRO_FED_NPA:
                case SvodViewsRelations.DICTIONARY_RRO_SUB_NPA:
                case SvodViewsRelations.DICTIONARY_RRO_MO_NPA:
                case SvodViewsRelations.HTML_REPORT_SELECT_TEMPLATE:
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), selectingViewArgs.RelationID);
                case OptionsViewsRelations.SELECT_COLUMN_GROUPS:
                    return new SelectablePresenterKey(
                        typeof(PrintOptionsPresenter),
                        OptionsViewsRelations.SELECT_COLUMN_GROUPS,
                        new PrintOptionsIdentifier() { Mode = PrintOptionsMode.PrintColumnGroup, ReportTableDescription = SimpleModel.TableDescription });
                default:
                    // Any relation not listed above must carry a UniDictIdentifier as its outcome
                    // identifier, or this cast throws. The identifier is changed in place so the
                    // selector is bound to the report's date, budget and organization.
                    var settings = (UniDictIdentifier)selectingViewArgs.OutcomeIdentifier;
                    settings.Date = SimpleModel.Date;
                    settings.BudgetLink = SimpleModel.ReportTask.BudgetLink;
                    settings.OrganizationLink = SimpleModel.ReportTask.OrganizationLink;
                    return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter), selectingViewArgs.RelationID);
            }
        }

        /// <summary>
        /// Applies the incoming view state before the base open runs. An explicit NewActiveGroup
        /// always wins; otherwise a target cell that belongs to a group makes that group active.
        /// </summary>
        public override void OnOpened(IViewState viewState)
        {
            var reportTableViewState = viewState as ReportTableViewState;
            if (reportTableViewState != null)
            {
                if (reportTableViewState.NewActiveGroup != null)
                {
                    SimpleModel.ActiveGroup = reportTableViewState.NewActiveGroup;
                }
                else if (reportTableViewState.ReportTableCell != null)
                {
                    // Only a non-zero group link switches the group, and only when it differs from
                    // the current one. Example: cell group link 15 with active group
                    // DictionRowLink 12 replaces the active group with a new one holding 15; with
                    // 15 already active the existing object, and its other data, is kept.
                    if ((reportTableViewState.ReportTableCell.DictionGroupLink != null) && (reportTableViewState.ReportTableCell.DictionGroupLink.Value != 0))
                    {
                        if ((SimpleModel.ActiveGroup == null) || (reportTableViewState.ReportTableCell.DictionGroupLink.Value != SimpleModel.ActiveGroup.DictionRowLink))
                        {
                            SimpleModel.ActiveGroup = new ReportTableGroup() { DictionRowLink = reportTableViewState.ReportTableCell.DictionGroupLink.Value };
                        }
                    }
                }
            }
            base.OnOpened(viewState);

            // Runs after base.OnOpened, so the column descriptions are available. Any column that
            // carries error fields makes the table unusable: the user is told and the view is
            // closed at once.
            List<ColumnDescription> ddd = SimpleModel.Columns.Where(c => (c.ErrorFields != null) && (c.ErrorFields.Count > 0)).ToList();
            if (ddd.Count > 0)
            {
                ChooseBox.Show("Обнаружены ошибки в структуре таблицы (подробнее в конструкторе форм). Таблица отчета будет закрыта", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
                View.CloseView();
            }
        }

        /// <summary>
        /// Model resources are released before the base close so they are freed while the presenter
        /// is still fully set up.
        /// </summary>
        public override void OnClosed()
        {
            SimpleModel.ClearResources();
            base.OnClosed();
        }

        /// <summary>
        /// Receives the result of a selection dialog started from this table and routes it by
        /// relation. Relations that need a target row go through the default branch, which locates
        /// the row and then writes the chosen dictionary values into it.
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                case SvodViewsRelations.SIDEWALL_GROUP:
                    // Only the first selected value is used; an empty selection here would throw
                    // on the index.
                    SimpleModel.SetDefaultGroup(selectedValues[0]);
                    break;
                case SvodViewsRelations.HTML_REPORT_SELECT_TEMPLATE:
                    // Chains the template choice into View_ReportTableGroupOperation as a
                    // LOAD_HTML_TEMPLATE operation, passing the chosen file link and name as the
                    // single object link and code that operation expects.
                    View_ReportTableGroupOperation(View, new ObjectGroupOperationEventArgs(SimpleModel)
                    {
                        OperationCode = SpecialKsViewsOperationRelations.LOAD_HTML_TEMPLATE,
                        ObjectLinks = new List<int> { Convert.ToInt32(selectedValues[0]["LINK_FILE"]) },
                        ObjectCodes = new List<string>
                        {
                            selectedValues[0]["NAME"].ToString()
                        },
                    });
                    break;
                case OptionsViewsRelations.SELECT_COLUMN_GROUPS:
                    // For this relation the sender is the PrintOptionsPresenter itself; its
                    // options table is handed to the view as the operation's additional value.
                    var view = (PrintOptionsPresenter)sender;
                    var printOptionsModel = view.SimpleModel;
                    View.AfterReportTableGroupOperation(new ObjectGroupOperationEventArgs(SimpleModel)
                    {
                        OperationCode = OptionsViewsRelations.SELECT_COLUMN_GROUPS,
                        AdditionalValue = printOptionsModel.OptionsTable
                    });
                    break;
                default:
                    // Current is expected to be an object array holding the saved row link, the
                    // field key and the row index. The saved row link is preferred; the index is
                    // the fallback for rows not yet saved. Example: {DBNull, "X", 3} selects
                    // ReportEditTable.Rows[3] if the table has at least four rows, otherwise row
                    // stays null.
                    DataRow row = null;
                    if (modifyingContext.Current != null)
                    {
                        var data = (object[])modifyingContext.Current;

                        if (data[0].IsNullOrDBNullOrEmpty() == false)
                        {
                            var savedRowLink = (int)data[0];
                            row = SimpleModel.FindDataRow(savedRowLink);
                        }
                        else
                        {
                            // The index is checked only against the upper bound of the row
                            // collection.
                            int idx = Convert.ToInt32(data[2]);
                            if (idx < SimpleModel.ReportEditTable.Rows.Count)
                            {
                                row = SimpleModel.ReportEditTable.Rows[idx];
                            }
                        }

                    }

                    // Nothing is written when no row was found or nothing was selected, but the
                    // view is still notified below in both cases.
                    if ((row != null) && (selectedValues.Count > 0))
                    {
                        var selected = selectedValues[0];

                        switch (modifyingContext.RelationID)
                        {
                            case SvodViewsRelations.DICTIONARY_RRO_FED_NPA:
                                {
                                    var selectableBasePresenter = (BaseDictionaryPresenter2)sender;
                                    var model = selectableBasePresenter.SimpleModel;
                                    var modelData = model.Data;

                                    // Each RRO case writes the chosen CODE into that level's
                                    // normative-act column, then asks the model to fill the rest
                                    // of the row from the dictionary presenter's data. The first
                                    // argument names the level: FED, SUB or MO.
                                    var column = SimpleModel.RROFedNpaColumn.Key;
                                    SimpleModel.ModifyReportRow(row, column, selected["CODE"], null, null, null);
                                    SimpleModel.UpdateRRORowData("FED", column, modelData, row, true);
                                }
                                break;
                            case SvodViewsRelations.DICTIONARY_RRO_SUB_NPA:
                                {
                                    var selectableBasePresenter = (BaseDictionaryPresenter2)sender;
                                    var model = selectableBasePresenter.SimpleModel;
                                    var modelData = model.Data;

                                    var column = SimpleModel.RROSubNpaColumn.Key;
                                    SimpleModel.ModifyReportRow(row, column, selected["CODE"], null, null, null);
                                    SimpleModel.UpdateRRORowData("SUB", column, modelData, row, true);
                                }
                                break;
                            case SvodViewsRelations.DICTIONARY_RRO_MO_NPA:
                                {
                                    var selectableBasePresenter = (BaseDictionaryPresenter2)sender;
                                    var model = selectableBasePresenter.SimpleModel;
                                    var modelData = model.Data;

                                    var column = SimpleModel.RROMoNpaColumn.Key;
                                    SimpleModel.ModifyReportRow(row, column, selected["CODE"], null, null, null);
                                    SimpleModel.UpdateRRORowData("MO", column, modelData, row, true);
                                }
                                break;
                            default:
                                // Current is read again here: element 1 is the key of the column
                                // the dialog was opened from, and its description decides how the
                                // selection is applied.
                                var o = (object[])modifyingContext.Current;
                                var fieldKey = (string)o[1];
                                var description = SimpleModel.GetColumnDescription(fieldKey);
                                if (description != null)
                                {
                                    if (description.IsSidewall)
                                    {
                                        // When the column uses the same dictionary as the table's
                                        // sidewall, the view's full sidewall table is passed so
                                        // the whole row can be rebuilt; otherwise null is passed.
                                        // The row is then re-initialized in the view.
                                        bool needPrepareFullSidewall = SimpleModel.TableDescription.SidewallDictionLink == description.DictionLink;
                                        SimpleModel.ModifySidewallFromDictionary(row, selected, description, needPrepareFullSidewall ? View.FullSidewallTable : null, selectedValues);
                                        View.InitializeRow(row);
                                    }
                                    else if (description.IsGroup)
                                    {
                                        SimpleModel.ModifyReportRow(row, description.Key, selected, null, null, null);
                                    }
                                    else if (description.IsData)
                                    {
                                        SimpleModel.FillDataColumn(row, description, selectedValues);
                                    }
                                }
                                break;
                        }
                    }
                    ((ISelectedView)View).Selected(sender, selectedValues, modifyingContext, SimpleModel);
                    break;
            }
        }

        #region внутренние методы преенштера

        /// <summary>
        /// Finds the parent report presenter through the model key stored for this saved form.
        /// Returns null in the web service application type, when no key exists, or when the key
        /// exists but no presenter is registered; only the last case is logged.
        /// </summary>
        private ReportPresenter2 GetReportPresenter()
        {
            if (ApplicationContext.Current.ApplicationType == ApplicationType.WebService)
            {
                return null;
            }
            var key = ReportTableModel2.GetReportModelKey(SimpleModel.Identifier.SavedFormLink);
            if (key == null)
            {
                return null;
            }
            ReportPresenter2 rp = this.ResolveSimplePresenter<ReportPresenter2>(key.OutcomeID);
            // A missing presenter despite a present key is logged with the saved form link, and
            // null is still returned to the caller.
            if (rp == null)
            {
                string details = string.Format(
                    @"Не найден презентер реквизитов отчета.
                    Не найден презентер.
                    Ключ в хранилище найден.
                    LINK_SAVED_FORM = {0}",
                    SimpleModel.Identifier.SavedFormLink);
                ErrorHelper.LogError(details);
            }
            return rp;
        }

        /// <summary>
        /// Null when the parent report presenter cannot be found, so every caller checks it before
        /// touching edit state or group operations.
        /// </summary>
        private IReportView2 GetReportView()
        {
            var reportPresenter = GetReportPresenter();
            if (reportPresenter == null)
            {
                return null;
            }
            return reportPresenter.View;
        }

        /// <summary>
        /// The parent's view context lets long operations on this table run in the report window's
        /// context; callers fall back to their own ViewContext on null.
        /// </summary>
        private ViewContext GetReportViewContext()
        {
            var reportPresenter = GetReportPresenter();
            if (reportPresenter == null)
            {
                return null;
            }
            return reportPresenter.ViewContext;
        }

        /// <summary>
        /// Looks up the report model directly in the model provider by entity REPORT_FORM and
        /// matching saved form link. Unlike GetReportPresenter this has no web service short cut,
        /// so it also works where no presenters exist.
        /// </summary>
        private ReportModel2 GetReportModel()
        {
            var reportModel = SimpleModelProvider.GetModel<ReportModel2>(
                new EntityIdentifier("REPORT_FORM"),
                key => ((ReportIdentifier2)key.OutcomeID).SavedFormLink == SimpleModel.Identifier.SavedFormLink);
            return reportModel;
        }
        
        #endregion

        #region обработка событий вью

        /// <summary>
        /// Fills args.Sidewall for the view, choosing between an inline load and a background
        /// command.
        /// </summary>
        void View_SidewallRequest(IReportTableView2 sender, SidewallRequestEventArgs args)
        {
            if (ApplicationContext.Current.ApplicationType == ApplicationType.WebService)
            {
                args.Sidewall = SimpleModel.LoadSidewall(SidewallVisibleType.Attributes);
            }
            else if (this.IsInThread || ((GetReportPresenter() != null) && GetReportPresenter().IsInThread))
            {
                args.Sidewall = SimpleModel.LoadSidewall(SidewallVisibleType.Attributes);
            }
            else
            {
                BeginBackgroundCommand("Получение боковика...", new BackgroundHandlerInViewContextBuilder(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        result = null;
                        args.Sidewall = SimpleModel.LoadSidewall(SidewallVisibleType.Attributes);
                        // A null sidewall is turned into an exception so that the failure callback
                        // shows and logs it; the view then gets no sidewall.
                        if (args.Sidewall == null)
                        {
                            throw new Exception("Ошибка при получении боковика...");
                        }
                        return true;
                    }, new object[0]
                ).OnFailed((sender2, e2) =>
                    {
                        ErrorHelper.ShowAndLogError(e2.Message, e2);
                    }));
            }
        }

        /// <summary>
        /// Same three-way choice as the sidewall request, but fills the group table of the
        /// sidewall.
        /// </summary>
        void View_GroupRequest(IReportTableView2 sender, SidewallGroupTableRequestEventArgs args)
        {
            if (ApplicationContext.Current.ApplicationType == ApplicationType.WebService)
            {
                args.SidewallGroupTable = SimpleModel.LoadGroups(SidewallVisibleType.Attributes);
            }
            else if (this.IsInThread || ((GetReportPresenter() != null) && GetReportPresenter().IsInThread))
            {
                args.SidewallGroupTable = SimpleModel.LoadGroups(SidewallVisibleType.Attributes);
            }
            else
            {
                BeginBackgroundCommand("Получение групп...", new BackgroundHandlerInViewContextBuilder(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        result = null;
                        args.SidewallGroupTable = SimpleModel.LoadGroups(SidewallVisibleType.Attributes);
                        if (args.SidewallGroupTable == null)
                        {
                            throw new Exception("Ошибка при получении групп...");
                        }
                        return true;
                    }, new object[0]
                ).OnFailed((sender2, e2) =>
                    {
                        ErrorHelper.ShowAndLogError(e2.Message, e2);
                    }));
            }
        }

        /// <summary>
        /// Loads a universal dictionary for the view by link, optionally including uncommitted
        /// data. There is no web service branch here: outside a background thread it always goes
        /// through a background command.
        /// </summary>
        void View_UniDictRequest(IReportTableView2 sender, UniDictRequestEventArgs args)
        {
            if (this.IsInThread || ((GetReportPresenter() != null) && GetReportPresenter().IsInThread))
            {
                args.UniDict = SimpleModel.LoadUniDict(args.DictionLink, args.UseDirty);
            }
            else
            {
                BeginBackgroundCommand("Загрузка справочника...", new BackgroundHandlerInViewContextBuilder(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        result = null;
                        args.UniDict = SimpleModel.LoadUniDict(args.DictionLink, args.UseDirty);
                        if (args.UniDict == null)
                        {
                            throw new Exception("Ошибка при получении справочника...");
                        }
                        return true;
                    }, new object[0]
                ).OnFailed((sender2, e2) =>
                    {
                        ErrorHelper.ShowAndLogError(e2.Message, e2);
                    }));
            }
        }

        /// <summary>
        /// Opens the dictionary in its own tree view, positioned at the given row and, if supplied,
        /// that row's history record. Nothing is loaded here; the tree presenter does the work.
        /// </summary>
        void View_OpenUniDict(IReportTableView2 sender, OpenUniDictEventArgs args)
        {
            int dictLink = args.DictionLink;

            int? dictRowLink = args.DictionRowLink;
            int? dictRowHistLink = args.DictionRowHistoryLink;

            UniDictItemIdentifier identifier = new UniDictItemIdentifier()
            {
                Link = dictLink,
                Mode = UniDictIdentifierOpenMode.AsTreeItem
            };

            UniDictItemViewState viewState = new UniDictItemViewState()
            {
                DictionRowLink = dictRowLink,
                DictionRowHistoryLink = dictRowHistLink
            };

            UniDictTreePresenter.OpenDictionary(DataSource, null, identifier, viewState);
        }

        /// <summary>
        /// Opens the analysis window for the whole table of this saved form. It shares
        /// CreateAnalysisViewState with the row and cell analysis handlers, so all of them get the
        /// same sidewall and group filters.
        /// </summary>
        public void ViewReportAnalyze(IReportTableView2 sender, ViewEventArgs args)
        {
            var presenter = DomainProvider.ResolvePresenter<ReportTableAnalysisPresenter>(
                DataSource,
                PresenterDomainKeys.ROW_ANALYSIS,
                new ReportTableAnalysisIdentifier()
                {
                    SavedFormLink = SimpleModel.Identifier.SavedFormLink,
                    TableLink = SimpleModel.TableDescription.TableLink,
                    AnalyzeMode = ReportAnalyzeMode.Table
                });

            var model = SimpleModel.ReportModel;
            var viewState = CreateAnalysisViewState(null, null, model, SimpleModel.TableDescription);

            presenter.BeginOpen(viewState);
        }

        /// <summary>
        /// Analysis works only on saved data: a negative saved form link or dictionary row link
        /// means the report or row exists only in memory. Example: a new report with link -1 shows
        /// the save prompt and opens nothing.
        /// </summary>
        void View_RowAnalyze(IReportTableView2 sender, RowAnalyzeEventArgs args)
        {
            int savedFormLink = args.SavedFormLink;
            if ((savedFormLink < 0) || (args.DictionRowLink < 0))
            {
                ChooseBox.Show("Сохраните отчет перед анализом строки!", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
                return;
            }

            var presenter = DomainProvider.ResolvePresenter<ReportTableAnalysisPresenter>(
                DataSource,
                PresenterDomainKeys.ROW_ANALYSIS,
                new ReportTableAnalysisIdentifier()
                {
                    SavedFormLink = args.SavedFormLink,
                    TableLink = args.TableLink,
                    DictionRowLink = args.DictionRowLink,
                    GroupLink = args.GroupLink,
                    AnalyzeMode = ReportAnalyzeMode.TableRow
                });

            var model = SimpleModel.ReportModel;
            var viewState = CreateAnalysisViewState(args.RowCode, args.GroupCode, model, SimpleModel.TableDescription);

            presenter.BeginOpen(viewState);
        }

        /// <summary>
        /// Same as row analysis, but the identifier also carries the column link, and the mode is
        /// set to cell analysis.
        /// </summary>
        void View_CellAnalyze(IReportTableView2 sender, CellAnalyzeEventArgs args)
        {
            int savedFormLink = args.SavedFormLink;
            if ((savedFormLink < 0) || (args.DictionRowLink < 0))
            {
                ChooseBox.Show("Сохраните отчет перед анализом ячейки!", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
                return;
            }

            var presenter = DomainProvider.ResolvePresenter<ReportTableAnalysisPresenter>(
                DataSource,
                PresenterDomainKeys.ROW_ANALYSIS,
                new ReportTableAnalysisIdentifier()
                {
                    SavedFormLink = args.SavedFormLink,
                    TableLink = args.TableLink,
                    DictionRowLink = args.DictionRowLink,
                    GroupLink = args.GroupLink,
                    ColumnLink = args.ColumnLink,
                    AnalyzeMode = ReportAnalyzeMode.TableCell
                });

            var model = SimpleModel.ReportModel;
            var viewState = CreateAnalysisViewState(args.RowCode, args.GroupCode, model, SimpleModel.TableDescription);

            presenter.BeginOpen(viewState);
        }

        /// <summary>
        /// Builds a protocol explaining how the cell's value is calculated, in the background, and
        /// shows it as text when done.
        /// </summary>
        void View_CellCalcAnalyze(IReportTableView2 sender, CellAnalyzeEventArgs args)
        {
            int savedFormLink = args.SavedFormLink;
            if ((savedFormLink < 0) || (args.DictionRowLink < 0))
            {
                ChooseBox.Show("Сохраните отчет перед анализом ячейки!", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
                return;
            }

            // Captured by both lambdas: the worker assigns it and the completion callback reads
            // it. A null protocol leads to an information message instead of an empty protocol
            // window.
            StringBuilder protocol = null;
            BeginBackgroundCommand("Анализ досчета ячейки...", new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    protocol = SimpleModel.CreateCellCallAnalyzeProtocol(args);
                    return true;
                }, new object[0]
            ).OnCompleted((s2, e2) =>
                {
                    if (protocol != null)
                    {
                        View.ShowProtocol(protocol.ToString());
                    }
                    else
                    {
                        ChooseBox.Show("Протокол анализа досчета ячейки пуст", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
                    }
                }
            ).OnFailed((s3, e3) =>
                {
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                }
            ));
        }

        /// <summary>
        /// Создание вью стейт-а для анализа отчета
        /// </summary>
        /// <param name="rowCode">Код реквизитов стрки</param>
        /// <param name="groupCode">Код реквизитов группы</param>
        /// <param name="reportModel">Отчет</param>
        /// <param name="tableDescription">Таблица для анализа</param>
        public static ReportTableAnalysisViewState CreateAnalysisViewState(string rowCode, string groupCode, ReportModel2 reportModel, TableDescriptionCollection.TableDescription tableDescription)
        {
            // Static so other presenters can build the same analysis state. A null report model
            // yields a null state, and the caller's BeginOpen gets null.
            if (reportModel == null)
            {
                return null;
            }

            SerializableDictionary<int, string> SidewallFilters = new SerializableDictionary<int, string>();
            SerializableDictionary<int, string> GroupFilters = new SerializableDictionary<int, string>();

            // Collects, over all tables of the report, the dictionary row links actually used.
            // These become DataTable filter expressions keyed by dictionary link, so the analysis
            // shows only rows that occur in the report.
            var reportTableModels = reportModel.GetReportTableModels();
            foreach (var reportTableModel in reportTableModels)
            {
                if (reportTableModel.ReportEditTable != null)
                {
                    // Deleted rows are skipped first because reading a field of a deleted DataRow
                    // throws. Empty and non-positive links are dropped and duplicates removed.
                    // Example: links 5, 7, 5, DBNull and -2 give the list [5, 7].
                    var linkRows = reportTableModel.ReportEditTable.Rows.Cast<DataRow>()
                        .Where(dr =>
                            (dr.RowState != DataRowState.Deleted)
                            && !dr["LINK_DICTION_ROW"].IsNullOrDBNullOrEmpty()
                            && ((int)dr["LINK_DICTION_ROW"] > 0))
                            .Select(dr => (int)dr["LINK_DICTION_ROW"])
                        .Distinct()
                        .ToList();
                    if (linkRows.Count > 0)
                    {
                        // The links are passed to StringHelper.ToString with ',' as separator and
                        // placed inside an IN clause on the LINK_DICTION_ROW column of the
                        // dictionary.
                        var filter = string.Format("[{0}] IN ({1})", "LINK_DICTION_ROW", StringHelper.ToString(linkRows, ','));
                        // A table without a sidewall dictionary is filed under key 0. When several
                        // tables share a dictionary, the table processed last overwrites the
                        // earlier filter rather than merging with it.
                        var key = reportTableModel.TableDescription.SidewallDictionLink ?? 0;
                        if (SidewallFilters.ContainsKey(key))
                        {
                            SidewallFilters[key] = filter;
                        }
                        else
                        {
                            SidewallFilters.Add(key, filter);
                        }
                    }
                    // Group filters are built only for tables with a group dictionary. They use
                    // the LINK_DICTION_ROW_GROUP values of the rows, applied to the
                    // LINK_DICTION_ROW column of the group dictionary.
                    if (reportTableModel.TableDescription.GroupDictionLink.HasValue)
                    {
                        var linkRows2 = reportTableModel.ReportEditTable.Rows.Cast<DataRow>()
                            .Where(dr =>
                                (dr.RowState != DataRowState.Deleted)
                                && !dr["LINK_DICTION_ROW_GROUP"].IsNullOrDBNullOrEmpty()
                                && ((int)dr["LINK_DICTION_ROW_GROUP"] > 0))
                                .Select(dr => (int)dr["LINK_DICTION_ROW_GROUP"])
                            .Distinct()
                            .ToList();
                        if (linkRows2.Count > 0)
                        {
                            var filter = string.Format("[{0}] IN ({1})", "LINK_DICTION_ROW", StringHelper.ToString(linkRows2, ','));
                            var key = reportTableModel.TableDescription.GroupDictionLink ?? 0;
                            if (GroupFilters.ContainsKey(key))
                            {
                                GroupFilters[key] = filter;
                            }
                            else
                            {
                                GroupFilters.Add(key, filter);
                            }
                        }
                    }
                }
            }

            //Формирование вью стейта
            var viewState = new ReportTableAnalysisViewState()
            {
                Date = reportModel.Date,
                ActiveTable = tableDescription,
                ActiveRowCode = rowCode,
                SidewallFilters = SidewallFilters,
                ActiveGroupCode = groupCode,
                GroupFilters = GroupFilters
            };
            return viewState;
        }

        /// <summary>
        /// Forwards the table's edit flag to the report view. A missing flag counts as true.
        /// </summary>
        void View_Edit(IReportTableView2 sender, ReportTableEditEventArgs args)
        {
            var reportView = this.GetReportView();

            if (reportView != null)
            {
                reportView.SetEditState(!args.Edit.HasValue || args.Edit.Value);
            }
        }

        /// <summary>
        /// If no report model is found, ReadOnly keeps whatever value the view put into the args.
        /// </summary>
        void View_ReportReadOnlyStateRequest(IReportTableView2 sender, ReportReadOnlyStateEventArgs args)
        {
            var reportModel = GetReportModel();
            if (reportModel != null)
            {
                args.ReadOnly = reportModel.IsReadOnly;
            }
        }

        /// <summary>
        /// Without a parent report view this reports no changes.
        /// </summary>
        void View_ChangesStateRequest(IReportTableView2 sender, ReportChangesStateEventArgs args)
        {
            var reportView = this.GetReportView();

            args.HasChanges = (reportView != null) && reportView.HasChanges;
        }
        
        /// <summary>
        /// Builds the control-ratio rules (check sums) used for automatic recalculation, with
        /// progress, and tells the view whether it succeeded.
        /// </summary>
        void View_LoadKS(IReportTableView2 sender, ViewEventArgs args)
        {
            BeginBackgroundCommand("Загрузка контрольных соотношений...", new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    SimpleModel.CreateCheckSums(bgHandler);
                    return true;
                }, new object[0]
            ).OnProgress(OnProgress
            ).OnCompleted((s, e) =>
                {
                    View.AfterLoadCheckSums(true);
                }
            ).OnFailed((s2, e2) =>
                {
                    // On failure the check sums are cleared so no partial rules stay active, the
                    // view is told loading failed, the cause is logged and the user is told that
                    // auto-calculation is not supported for this table and form.
                    SimpleModel.CheckSums = null;
                    View.AfterLoadCheckSums(false);
                    ErrorHelper.LogError(string.Format("Не удалось создать правила контрольных соотношений. Автодосчет невозможен. Причина: {0}", e2.Message), e2);
                    ChooseBox.Show(string.Format("Автодосчет для таблицы [{0}] формы [{1}] не поддерживается", SimpleModel.TableDescription.Name, SimpleModel.ReportTask.FormCode), "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);

                    // The view context's background handler is reset and the view is unfogged, so
                    // the window is usable again after the failed load.
                    if (ViewContext != null)
                    {
                        ViewContext.ResetBackgroundHandler(null, true);
                        ViewContext.Unfog();
                    }
                }));
        }

        /// <summary>
        /// AfterDeleteRows is called on success, on failure and on termination, so the view always
        /// leaves its deleting state whatever the outcome.
        /// </summary>
        void View_DeleteRows(IReportTableView2 sender, DeleteReportRowsEventArgs args)
        {
            BeginBackgroundCommand("Удаление строк...", new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    SimpleModel.DeleteRows(args.Rows, bgHandler);
                    return true;
                }, new object[0]
            ).OnCompleted((s2, e2) =>
                {
                    View.AfterDeleteRows();
                }
            ).OnFailed((s3, e3) =>
                {
                    View.AfterDeleteRows();
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                }
            ).OnTerminate(s4 =>
                {
                    View.AfterDeleteRows();
                    return false;
                }
            ).OnProgress(OnProgress));
        }

        /// <summary>
        /// Opens the group-operation bracket on both views before the copy and closes it in both
        /// completion and failure. The copy runs in the report window's context when one exists,
        /// otherwise in this table's own.
        /// </summary>
        void View_CopyColumn(IReportTableView2 sender, CopyReportTableColumnsEventArgs args)
        {
            var reportView = this.GetReportView();
            var context = GetReportViewContext();
            if (reportView != null)
            {
                reportView.StartGroupOperations();
            }
            // Must be paired with AfterGroupOperations; both background callbacks do so.
            View.BeforeGroupOperations();
            this.BeginBackgroundCommand(
                    "Пересчет документа...",
                    new BackgroundHandlerInViewContextBuilder(
                    (IBackgroundHandler bghandler2, out object result2, object[] args2) =>
                    {
                        result2 = null;
                        SimpleModel.CopyColumn(bghandler2, args.SourceLink, args.DestinationLinks, args.SavedRowLinks);
                        return true;
                    }, new object[0]
                ).OnCompleted((sender2, e2) =>
                    {
                        if (reportView != null)
                        {
                            reportView.EndGroupOperations();
                        }
                        View.AfterGroupOperations();
                    }
                ).OnProgress(OnProgress
                ).OnFailed((sender3, e3) =>
                    {
                        if (reportView != null)
                        {
                            reportView.EndGroupOperations();
                        }
                        View.AfterGroupOperations();
                        ErrorHelper.ShowAndLogError(e3.Message, e3);
                    }
                ), context ?? ViewContext);
        }

        /// <summary>
        /// Builds the list of data columns the user may hide for this saved form. An unsaved form
        /// (link zero or less) is ignored, because permissions are stored per saved form.
        /// </summary>
        void View_LoadColumnRights(IReportTableView2 sender, ViewEventArgs args)
        {
            if (SimpleModel.SavedForm.LinkSavedForm <= 0)
            {
                return;
            }

            BeginBackgroundCommand("Загрузка прав на колонки", new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    // Columns already denied to the current user for this saved form; used below
                    // only to pre-check rows.
                    var deniedColumns = LoadDataModel.GetSavedFormMyDeniedColumns(DataSource, SimpleModel.SavedForm.LinkSavedForm, new LoadDataContext(false));
                    SimpleModel.ColumnRights = new DataTable();
                    SimpleModel.ColumnRights.AddColumn("CHECKED", typeof(bool));
                    SimpleModel.ColumnRights.AddColumn("LINK_COL", typeof(int));
                    SimpleModel.ColumnRights.AddColumn("ORDER", typeof(int));
                    SimpleModel.ColumnRights.AddColumn("NAME", typeof(string));
                    // Columns already blocked by rights are not offered, and the rest are sorted
                    // by their Order.
                    var columns = SimpleModel.DataColumns
                        .Where(c => !c.IsBlockedByRights)
                        .OrderBy(c => c.Order)
                        .ToList<ColumnDescription>();
                    var reportModel = SimpleModel.ReportModel;
                    // Without a report model or its DeniedColumns table, the result keeps its
                    // columns but has no rows.
                    if ((reportModel != null) && (reportModel.DeniedColumns != null))
                    {
                        foreach (var column in columns)
                        {
                            DataRow[] rows = reportModel.DeniedColumns.Select(string.Format("[{0}] = {1}", "LINK_COL", column.ColumnLink));
                            if (rows.Length == 0)
                            {
                                //показываем только те колонки, которые не существуют в базовой форме
                                var newRow = SimpleModel.ColumnRights.NewRow();
                                // A row is checked when the user's own denial list already
                                // contains the column.
                                newRow["CHECKED"] = deniedColumns.Select(string.Format("[{0}] = {1}", "LINK_COL", column.ColumnLink)).Length > 0;
                                newRow["LINK_COL"] = column.ColumnLink;
                                // OrderVisible is used when positive, else the column's Order.
                                // Example: OrderVisible 0 and Order 12 give 12.
                                newRow["ORDER"] = column.OrderVisible > 0 ? column.OrderVisible : column.Order;
                                newRow["NAME"] = column.Name;
                                SimpleModel.ColumnRights.Rows.Add(newRow);
                            }
                        }
                    }

                    // All rows start in the Unchanged state before the table is handed to the
                    // view.
                    SimpleModel.ColumnRights.AcceptChanges();

                    return true;
                }, new object[0]
            ).OnCompleted((sender2, e2) =>
                {
                    View.AfterLoadColumnRights(SimpleModel.ColumnRights);
                }
            ).OnFailed((sender3, e3) =>
                {
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                }
            ));
        }

        /// <summary>
        /// Writes the user's column choices to the model and to storage in one background step, and
        /// reports the save result to the view.
        /// </summary>
        void View_SaveColumnRights(IReportTableView2 sender, SaveColumRightsEventArgs args)
        {
            SvodSaveResult columnPermissionsSaveResult = null;
            BeginBackgroundCommand("Сохранение прав на колонки", new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;

                    DataSet dsData = new DataSet();
                    var tabSavedFormPermission = dsData.Tables.Add("tabSavedFormPermission");
                    tabSavedFormPermission.AddColumn("DEL", typeof(byte));
                    tabSavedFormPermission.AddColumn("LINK_COL", typeof(int));

                    var reportModel = SimpleModel.ReportModel;
                    foreach (DataRow row in args.Rights.Rows)
                    {
                        // The DEL flag is the inverse of CHECKED: a checked column is stored with
                        // DEL 0 and gets blocked, an unchecked one is stored with DEL 1 and is
                        // released. Example: CHECKED true for link 40 sets SelfBlocked on column
                        // 40 and writes (0, 40).
                        int check = ((bool)row["CHECKED"]) ? 0 : 1;
                        int columnLink = (int)row["LINK_COL"];
                        var column = SimpleModel.GetColumnDescription(columnLink);
                        if (column != null)
                        {
                            // The column description is updated together with the report model's
                            // list of blocked columns, so the open table reflects the choice
                            // without a reload.
                            if (check == 0)
                            {
                                //надо добавить маску для колонки в столбике
                                column.DisableReason |= ColumnDescriptionDisableReason.SelfBlocked;
                                SimpleModel.AddSafeBlockedColumn(reportModel, column);
                            }
                            else
                            {
                                column.RemoveDisableReason(ColumnDescriptionDisableReason.SelfBlocked);
                                SimpleModel.RemoveSelfBlockedColumn(reportModel, column);
                            }
                        }
                        // Every row is written to the permission table, even one whose column
                        // description was not found.
                        tabSavedFormPermission.Rows.Add(new object[] { check, columnLink });
                    }
                    tabSavedFormPermission.AcceptChanges();
                    // The result is captured for the completion callback; if saving throws, the
                    // failure callback shows the error and the view gets no result.
                    columnPermissionsSaveResult = SimpleModel.SaveColumnPermissions(dsData, args.DenyMode);

                    return true;
                }, new object[0]
            ).OnCompleted((sender2, e2) =>
            {
                View.AfterSaveColumnRights(columnPermissionsSaveResult);
            }
            ).OnFailed((sender3, e3) =>
            {
                ErrorHelper.ShowAndLogError(e3.Message, e3);
            }
            ));
        }

        /// <summary>
        /// Pushes a changed shared table option to every opened table presenter whose model key has
        /// a ViewContextIdentifier as its additional part. Keys without an opened presenter are
        /// skipped.
        /// </summary>
        void View_SharedOptionChanged(IReportTableView2 sender, SharedTableOptionChangeEventArgs args)
        {
            var alienTableKeys = SimpleModelProvider.GetModelKeys<ReportTableModel2>()
                .Where(key => key.AdditionalKeyPart is ViewContextIdentifier)
                .ToList();

            var alienPresenters = alienTableKeys
                .Select(selectedKey => DomainProvider.GetOpenedPresenter<ReportTablePresenter2>(selectedKey))
                .Where(presenter => (presenter != null));

            foreach (var presenter in alienPresenters)
            {
                presenter.View.SetSharedOption(args);
            }
        }

        /// <summary>
        /// Clears a column for the given saved rows inside the same group-operation bracket and
        /// context choice as View_CopyColumn.
        /// </summary>
        void View_CleanReportTableColumn(IReportTableView2 sender, ClearReportTableColumnsEventArgs args)
        {
            var reportView = this.GetReportView();
            var context = GetReportViewContext();
            if (reportView != null)
            {
                reportView.StartGroupOperations();
            }
            View.BeforeGroupOperations();

            this.BeginBackgroundCommand(
                    "Пересчет документа...",
                    new BackgroundHandlerInViewContextBuilder(
                    (IBackgroundHandler bghandler2, out object result2, object[] args2) =>
                    {
                        result2 = null;
                        SimpleModel.ClearColumn(bghandler2, args.ColumnLink, args.SavedRowLinks);
                        return true;
                    }, new object[0]
                ).OnCompleted((sender2, e2) =>
                    {
                        if (reportView != null)
                        {
                            reportView.EndGroupOperations();
                        }
                        View.AfterGroupOperations();
                        // RRO form tables are refreshed as a whole after clearing.
                        if (SimpleModel.IsRROFormTable)
                        {
                            View.RefreshView(null);
                        }
                    }
                ).OnProgress(OnProgress
                ).OnFailed((sender3, e3) =>
                    {
                        if (reportView != null)
                        {
                            reportView.EndGroupOperations();
                        }
                        View.AfterGroupOperations();
                        ErrorHelper.ShowAndLogError(e3.Message, e3);
                    }
                ), context ?? ViewContext);
        }

        /// <summary>
        /// Prepares the dictionary selection settings for a sidewall cell in the background, then
        /// returns the prepared args to the view for the dialog.
        /// </summary>
        void View_PrepareSelectSidewallCell(IReportTableView2 sender, SelectReportTableCellEventArgs args)
        {
            BeginBackgroundCommand("Получение данных...", new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler sender2, out object result, object[] parameters) =>
                {
                    DataTable attributesDictionary = null;
                    // The full attribute dictionary is loaded only when the cell's column uses the
                    // sidewall dictionary itself; otherwise the filter is built without it.
                    if (args.ColumnDescription.DictionLink == SimpleModel.TableDescription.SidewallDictionLink)
                    {
                        var dataSet = SimpleModel.LoadUniDict(args.ColumnDescription.DictionLink ?? 0);
                        attributesDictionary = UniDictModel.GetDataTable(dataSet);
                    }

                    var descriptions = SimpleModel.GetColumnDictionaryVisualSchema(args.ColumnDescription);
                    var rows = SimpleModel.GetNotEmptyRows();
                    // The codes in this column for every non-empty row are passed to the selector
                    // as Codes.
                    var codes = rows.Select(r => r[args.ColumnDescription.Key].ToString()).ToList();

                    // RowIndex must be a valid index into ReportEditTable; an invalid one throws
                    // inside the worker and ends in the failure callback.
                    var row = SimpleModel.ReportEditTable.Rows[args.RowIndex];
                    var reportModel = SimpleModel.ReportModel;
                    var attributes = AttributeUtils.GetAttributesDictionary(reportModel.AttributesDictionary);
                    args.Settings = new UniDictItemSelectionSettings
                    {
                        Codes = codes,
                        DataTableFilter = SimpleModel.GetUniDictTableFilter(sender2, attributes, attributesDictionary, args.ColumnDescription, row),
                        MultiSelect = false,
                        VisualSchema = (descriptions != null) ? new SerializableDictionary<string, string>(descriptions) : null,
                        ProfileID = (args.ColumnDescription.DictionLink == SimpleModel.TableDescription.SidewallDictionLink)
                            ? string.Format("SELECT_SIDEWALL_{0}", SimpleModel.TableDescription.SidewallDictionLink)
                            : string.Format("SELECT_UNIDICT_{0}", args.ColumnDescription.DictionLink),
                    };
                    result = null;
                    return true;
                }, new object[0]
            ).OnProgress(OnProgress
            ).OnCompleted((sender2, e2) =>
                {
                    View.AfterPrepareSidewallCellSelection(args);
                }
            ).OnFailed((sender3, e3) =>
                {
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                }
            ));
        }

        /// <summary>
        /// Prepares selection of a group cell. The group dictionary is always loaded, returned to
        /// the view in args.GroupTable and also used to build the row filter.
        /// </summary>
        void View_PrepareSelectGroupCell(IReportTableView2 sender, SelectReportTableCellEventArgs args)
        {
            BeginBackgroundCommand("Получение данных...", new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler sender2, out object result, object[] parameters) =>
                {
                    var dataSet = SimpleModel.GetGroups(SidewallVisibleType.Attributes);
                    args.GroupTable = UniDictModel.GetDataTable(dataSet);

                    var row = SimpleModel.ReportEditTable.Rows[args.RowIndex];
                    var reportModel = SimpleModel.ReportModel;
                    var attributes = AttributeUtils.GetAttributesDictionary(reportModel.AttributesDictionary);
                    DataTable tbl_Dictionary = args.GroupTable;
                    // The profile ID is tied to the group dictionary, and the option to save the
                    // user's grid filter comes from the current user's settings.
                    args.Settings = new UniDictItemSelectionSettings
                    {
                        DataTableFilter = SimpleModel.GetUniDictTableFilter(sender2, attributes, tbl_Dictionary, args.ColumnDescription, row),
                        VisualSchema = SimpleModel.GetColumnDictionaryVisualSchema(args.ColumnDescription),
                        MultiSelect = false,
                        ProfileID = string.Format("SELECT_GROUP_SIDEWALL_{0}", SimpleModel.TableDescription.GroupDictionLink),
                        SaveUserGridFilter = UniDictModel.GetUniDictSaveFilterOption(this.DataSource, SvodApplication.CurrentUser.UserLink)
                    };
                    result = null;
                    return true;
                }, new object[0]
            ).OnProgress(OnProgress
            ).OnCompleted((s2, e2) =>
                {
                    View.AfterPrepareGroupCellSelection(args);
                }
            ).OnFailed((s3, e3) =>
                {
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                }
            ));
        }

        /// <summary>
        /// Prepares selection for a data cell that takes values from a dictionary. The column's
        /// filter parts for this row are joined with " AND ".
        /// </summary>
        void View_PrepareSelectDataCell(IReportTableView2 sender, SelectReportTableCellEventArgs args)
        {
            BeginBackgroundCommand("Получение данных...", new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler sender2, out object result, object[] parameters) =>
                {
                    var attributesDictionary = SimpleModel.GetAttributesDictionary();
                    var row = SimpleModel.ReportEditTable.Rows[args.RowIndex];
                    // When the joined filter is not empty, the selector applies the code filter by
                    // default.
                    string filter = StringHelper.ToString(SimpleModel.GetColumnDictionaryFilters(sender2, attributesDictionary, args.ColumnDescription, row), " AND ");
                    args.Settings = new UniDictItemSelectionSettings
                    {
                        ProfileID = string.Format("SELECT_UNIDICT_{0}", args.ColumnDescription.DictionLink),
                        DataTableFilter = filter,
                        MultiSelect = false,
                        VisualSchema = SimpleModel.GetColumnDictionaryVisualSchema(args.ColumnDescription),
                        SetCodeFilterByDefault = !string.IsNullOrEmpty(filter)
                    };
                    result = null;
                    return true;
                }, new object[0]
            ).OnProgress(OnProgress
            ).OnCompleted((s2, e2) =>
                {
                    // The prepared args go back through AfterPrepareSidewallCellSelection.
                    View.AfterPrepareSidewallCellSelection(args);
                }
            ).OnFailed((s3, e3) =>
                {
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                }
            ));
        }

        /// <summary>
        /// Applies a value typed or chosen in the view to one cell of the edit table. The column
        /// description decides the path; columns without a description are handled by key.
        /// </summary>
        void View_ModifyReportTableCell(IReportTableView2 sender, ModifyReportTableCellEventArgs args)
        {
            DataRow tableRow = null;
            // An unknown row index leaves tableRow null, and then nothing is changed.
            if ((SimpleModel.ReportEditTable != null)
                && (args.RowIndex >= 0)
                && (args.RowIndex < SimpleModel.ReportEditTable.Rows.Count))
            {
                tableRow = SimpleModel.ReportEditTable.Rows[args.RowIndex];
            }

            var columnDescription = SimpleModel.GetColumnDescription(args.ColumnKey);
            if (tableRow != null)
            {
                if (columnDescription != null)
                {
                    if (columnDescription.IsGroup)
                    {
                        var groupTable = args.GroupTable ?? View.GroupDataTable;
                        // The model first normalizes the raw value into the row; that stored value
                        // is read back into args.Value and passed to ModifyReportRow with the
                        // group table.
                        SimpleModel.PreModifyReportRowInternal(tableRow, columnDescription.Key, args.Value);
                        args.Value = tableRow[columnDescription.Key];
                        SimpleModel.ModifyReportRow(tableRow, columnDescription.Key, args.Value, null, groupTable, null);
                    }
                    else if (columnDescription.IsSidewall)
                    {
                        // A dictionary value means a whole dictionary record was chosen, so the
                        // row is filled from it as in selection. A plain value is treated as a
                        // typed code.
                        var val = args.Value as Dictionary<string, object>;
                        if (val != null)
                        {
                            var needPrepareFullSidewall = SimpleModel.TableDescription.SidewallDictionLink.Equals(columnDescription.DictionLink);
                            SimpleModel.ModifySidewallFromDictionary(tableRow, val, columnDescription, needPrepareFullSidewall ? View.FullSidewallTable : null, new DictionaryList { val });
                        }
                        else
                        {
                            SimpleModel.PreModifyReportRowInternal(tableRow, columnDescription.Key, args.Value);
                            args.Value = tableRow[columnDescription.Key];
                            Dictionary<string, string> allAttr= null;
                            // After a typed code, automatic values are computed only once the code
                            // is complete. On a background thread this runs inline; otherwise it
                            // runs as a background command with no completion callback.
                            if (IsInThread)
                            {
                                allAttr = SimpleModel.IsFullCode(tableRow) ? SimpleModel.GetAutoValue(null, tableRow, args.Dictionaries, columnDescription.Key) : null;
                                SimpleModel.ModifyReportRow(tableRow, columnDescription.Key, args.Value, null, null, allAttr);
                            }
                            else
                            {
                                BeginBackgroundCommand("Изменение ячейки...", new BackgroundHandlerInViewContextBuilder(
                                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                    {
                                        result = null;
                                        allAttr = SimpleModel.IsFullCode(tableRow) ? SimpleModel.GetAutoValue(bgHandler, tableRow, args.Dictionaries, columnDescription.Key) : null;
                                        SimpleModel.ModifyReportRow(tableRow, columnDescription.Key, args.Value, null, null, allAttr);
                                        return true;
                                    }, new object[0]
                                ).OnProgress(OnProgress
                                ).OnFailed((s3, e3) =>
                                    {
                                        ErrorHelper.ShowAndLogError(e3.Message, e3);
                                    }
                                ));
                            }
                        }
                    }
                    else if (columnDescription.IsData)
                    {
                        // Data columns take the value as given.
                        SimpleModel.ModifyReportRow(tableRow, columnDescription.Key, args.Value, null, null, null);
                    }
                }
                else
                {
                    // Service columns without a description. Link columns are written with the
                    // sidewall or group table from the args, or the view's own table when the args
                    // carry none. SIDEWALL_GROUP writes a non-empty dictionary into the first
                    // group column and is ignored otherwise.
                    switch (args.ColumnKey)
                    {
                        case "LINK_SAVED_ROW":
                            SimpleModel.ModifyReportRow(tableRow, "LINK_SAVED_ROW", Convert.ToInt32(args.Value), null, null, null);
                            break;
                        case "LINK_DICTION_ROW":
                            var sidewallTable = args.SidewallTable ?? View.FullSidewallTable;
                            SimpleModel.ModifyReportRow(tableRow, "LINK_DICTION_ROW", args.Value, sidewallTable, null, null);
                            break;
                        case "LINK_DICTION_ROW_GROUP":
                            var groupTable = args.GroupTable ?? View.GroupDataTable;
                            SimpleModel.ModifyReportRow(tableRow, "LINK_DICTION_ROW_GROUP", args.Value, null, groupTable, null);
                            break;
                        case ReportTableModel2.KsRROReportColumns.RRO_CODE:
                            var sidewallTable2 = args.SidewallTable ?? View.FullSidewallTable;
                            SimpleModel.ModifyRRORowCode(tableRow, args.Value.ToString(), sidewallTable2);
                            break;
                        case "SIDEWALL_GROUP":
                            var groupColumnDescription = SimpleModel.GroupColumns.FirstOrDefault();
                            var groupValue = args.Value as SerializableDictionary<string>;
                            if ((groupColumnDescription != null) && (groupValue != null) && (groupValue.Count > 0))
                            {
                                SimpleModel.ModifyReportRow(tableRow, groupColumnDescription.Key, groupValue, null, null, null);
                            }
                            break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Builds a text summary of the table in the background and shows it in the protocol
        /// window. A null summary shows nothing.
        /// </summary>
        void View_LoadReportTableInfo(IReportTableView2 sender, ViewEventArgs args)
        {
            StringBuilder sb = null;
            BeginBackgroundCommand("Загрузка информации о таблице отчета...", new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    sb = SimpleModel.GetReportTableSummary();
                    return true;
                }, new object[0]
            ).OnCompleted((s3, e3) =>
                {
                    if (sb != null)
                    {
                        View.ShowProtocol(sb.ToString());
                    }
                }
            ).OnFailed((sender2, e2) =>
                {
                    ErrorHelper.ShowAndLogError(e2.Message, e2);
                }
            ));
        }

        /// <summary>
        /// Runs table-level preparation operations. ON_PREPARE_DATA loads cell colours, and
        /// LOAD_HTML_TEMPLATE reads a template file's content into the background result.
        /// </summary>
        void View_ReportTableGroupOperation(IReportTableView2 sender, ObjectGroupOperationEventArgs args)
        {
            string defaultProtocolText = "Подготовка таблицы...";
            BeginBackgroundCommand(defaultProtocolText, new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler bghandler2, out object result2, object[] args2) =>
                {
                    result2 = null;
                    var operation = args.OperationCode;
                    switch (operation)
                    {
                        case SpecialKsViewsOperationRelations.ON_PREPARE_DATA:
                            var reportModel = SimpleModel.ReportModel;
                            // Cell colours are loaded only when the report identifier has no Guid.
                            if (!reportModel.Identifier.Guid.HasValue)
                            {
                                SimpleModel.LoadCellColors(bghandler2);
                            }
                            break;
                        case SpecialKsViewsOperationRelations.LOAD_HTML_TEMPLATE:
                            // The file is read by its name, the single code in ObjectCodes; Single
                            // throws unless there is exactly one, which the caller in
                            // OnValuesSelected provides.
                            result2 = BaseDictionaryModel2.GetHtmlTemplateFileContent(DataSource, args.ObjectCodes.Single());
                            break;
                    }
                    return true;
                }, new object[0]
            ).OnCompleted((s2, e2) =>
                {
                    // The view is notified first for every operation. For a loaded template it is
                    // notified a second time below, then with the content.
                    View.AfterReportTableGroupOperation(args);
                    switch (args.OperationCode)
                    {
                        case SpecialKsViewsOperationRelations.ON_PREPARE_DATA:
                            // After data preparation, the group filter and tree are loaded when
                            // the table shows a group tree, and a new editable HTML report on the
                            // desktop client may offer creation from templates.
                            if (SimpleModel.ShowGroupTree)
                            {
                                View_LoadGroup(View, new SidewallVisibleEventArgs(SimpleModel) { OnShown = true });
                            }

                            if (SimpleModel.IsHtmlForm && SimpleModel.HasCreationTemplates)
                            {
                                var reportModel = SimpleModel.ReportModel;
                                // A negative saved form link marks a report that has not been
                                // saved yet.
                                if ((reportModel.IsReadOnly == false) && (SimpleModel.Identifier.SavedFormLink < 0) &&
                                        !SvodApplication.IsWebClient)
                                {
                                    if (ChooseBox.Show("Создать отчет на основе имеющихся шаблонов?", "Внимание",
                                        ChooseBoxButtons.YesNo, ChooseIcons.Question) == ChooseBoxDialogResult.Yes)
                                    {
                                        // Starts the template selection. GetSelectablePresenterKey
                                        // sends it to the dictionary presenter, and
                                        // OnValuesSelected then calls this method again with
                                        // LOAD_HTML_TEMPLATE.
                                        OnValuesSelecting(new SelectingViewEventArgs(this.SimpleModel,
                                            SvodViewsRelations.HTML_REPORT_SELECT_TEMPLATE, SimpleModel));
                                    }
                                }
                            }
                            break;
                        case SpecialKsViewsOperationRelations.LOAD_HTML_TEMPLATE:
                            // The completion sender is the background handler; its Result holds
                            // the template text. When the result is empty the view is not notified
                            // a second time.
                            var bghandler = s2 as IBackgroundHandler;
                            if ((bghandler != null) && !bghandler.Result.IsNullOrDBNullOrEmpty())
                            {
                                args.AdditionalValue = bghandler.Result.ToString();
                                View.AfterReportTableGroupOperation(args);
                            }
                            break;
                    }
                }
            ).OnFailed((s3, e3) =>
                {
                    // The view is notified even on failure so it can leave its waiting state.
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                    View.AfterReportTableGroupOperation(args);
                }
            ).OnProgress(OnProgress));
        }

        /// <summary>
        /// Runs a group operation chosen in the table view. Data-changing operations are sent to
        /// DoModifyDataOperation; the rest are checked and labelled here, then run in one
        /// background command and finished on completion.
        /// </summary>
        void View_GroupOperation(IReportTableView2 sender, ObjectGroupOperationEventArgs args)
        {
            switch (args.OperationCode)
            {
                case ObjectViewOperationRelations.SET_TO_ZERO:
                case ObjectViewOperationRelations.SHARE:
                case ObjectViewOperationRelations.MULTIPLY:
                case ObjectViewOperationRelations.ROUND_TO_INT:
                case ObjectViewOperationRelations.ROUND_TO_FLOAT:
                    DoModifyDataOperation(args);
                    return;
            }

            string defaultProtocolText = "Выполнение операции...";

            var reportView = this.GetReportView();
            // The change flag is taken before the operation, so GROUP_BY_CODE_PART can reset the
            // edit state afterwards only when there were no earlier changes.
            bool hasChanges = (reportView != null) && reportView.HasChanges;
            switch (args.OperationCode)
            {
                case SpecialKsViewsOperationRelations.PRINT_TABLE:
                    defaultProtocolText = "Печать таблицы отчета...";
                    break;
                // Detalization is checked on the calling thread so that any message appears before
                // work starts. It needs a saved form, ROW_INDEX and COL parameters, and an
                // existing column.
                case ObjectViewOperationRelations.SMETA_DETALIZE:
                    if (SimpleModel.SavedForm.LinkSavedForm < 0)
                    {
                        ChooseBox.Show("Недоступно для нового отчета. Сначала сохраните отчет.", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
                        return;
                    }

                    var parameters = args.Additional as SerializableDictionary<string, object>;
                    if ((parameters == null) || !parameters.ContainsKey("ROW_INDEX") || !parameters.ContainsKey("COL"))
                    {
                        return;
                    }
                    int rowIndex = Convert.ToInt32(parameters["ROW_INDEX"]);
                    var columnKey = parameters["COL"].ToString();
                    var column = SimpleModel.GetColumnDescription(columnKey);
                    if (column == null)
                    {
                        return;
                    }
                    //детализация доступна только для числовых колонок
                    if (!column.IsData || column.Type)
                    {
                        // A data column whose Type flag is set is rejected along with non-data
                        // columns.
                        ChooseBox.Show("Детализация доступна только для числовых колонок с данными", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
                        return;
                    }
                    // The row must have a saved row link and a code, and a group code when the
                    // table is grouped; each missing value returns without a message.
                    var row = SimpleModel.ReportEditTable.Rows[rowIndex];
                    if (row["LINK_SAVED_ROW"].IsNullOrDBNullOrEmpty())
                    {
                        return;
                    }
                    if (row["CODE"].IsNullOrDBNullOrEmpty())
                    {
                        return;
                    }
                    if (SimpleModel.TableDescription.GroupDictionLink.HasValue &&
                        row[SimpleModel.GroupCodeColumn.Key].IsNullOrDBNullOrEmpty())
                    {
                        return;
                    }
                    // A negative saved row link marks a row that exists only in memory. Example: a
                    // row added since the last save has a negative link and gets the save prompt.
                    int savedRowLink = (int)row["LINK_SAVED_ROW"];
                    if (savedRowLink < 0)
                    {
                        ChooseBox.Show("Детализация доступна только для сохраненных строк. Сохраните отчет перед запуском детализации.", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
                        return;
                    }

                    defaultProtocolText = "Подготовка детализации...";
                    break;

                case ObjectViewOperationRelations.GROUP_BY_CODE_PART:
                    defaultProtocolText = "Группировка по коду...";
                    break;
            }

            // Only the worker's result reaches the completion callback; for detalization it
            // carries the cell description.
            BeginBackgroundCommand(defaultProtocolText, new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler bghandler2, out object result2, object[] args2) =>
                {
                    result2 = null;

                    var operation = args.OperationCode;
                    switch (operation)
                    {
                        case SpecialKsViewsOperationRelations.PRINT_TABLE:
                            {
                                // PRINT_TABLE expects IGNORE_EMPTY_COL, FILE_STREAM, FILTER and
                                // COLUMNS; a missing key throws and ends in the failure callback.
                                // ROW_INDEX and SORT are optional.
                                var parameters = (SerializableDictionary<string, object>)args.Additional;
                                var trans = new ReportTableModel2.PrintTableContext(SimpleModel)
                                {
                                    IgnoreEmptyColumns = Convert.ToBoolean(parameters["IGNORE_EMPTY_COL"]),
                                    Stream = (Stream)parameters["FILE_STREAM"],
                                    Filter = parameters["FILTER"].ToString(),
                                    SavedRowLinks = args.ObjectLinks,
                                };
                                // An empty column list leaves PrintColumns unset on the print
                                // context.
                                var printColumns = (List<string>)parameters["COLUMNS"];
                                if (printColumns.Any())
                                {
                                    trans.PrintColumns = printColumns;
                                }

                                if (parameters.ContainsKey(SpecialKsViewsProtocolViewEventArgsKeys.ROW_INDEX))
                                {
                                    trans.RowIndexes = (List<int>)parameters[SpecialKsViewsProtocolViewEventArgsKeys.ROW_INDEX];
                                }

                                if (parameters.ContainsKey("SORT"))
                                {
                                    trans.Sort = parameters["SORT"].ToString();
                                }

                                SimpleModel.TryPrintTable(bghandler2, trans);
                                break;
                            }
                        case ObjectViewOperationRelations.SMETA_DETALIZE:
                            {
                                // Parameters are read again because the worker cannot use the
                                // locals of the checking block above; an index past the last row
                                // yields no result.
                                var parameters = args.Additional as SerializableDictionary<string, object>;
                                if ((parameters == null) || !parameters.ContainsKey("ROW_INDEX") || !parameters.ContainsKey("COL"))
                                {
                                    break;
                                }
                                int rowIndex = Convert.ToInt32(parameters["ROW_INDEX"]);
                                var columnKey = parameters["COL"].ToString();
                                if (rowIndex >= SimpleModel.ReportEditTable.Rows.Count)
                                {
                                    break;
                                }
                                var row = SimpleModel.ReportEditTable.Rows[rowIndex];

                                var column = SimpleModel.GetColumnDescription(columnKey);
                                var organization = LoadDataModel.GetOrganizationDescription(DataSource, SimpleModel.ReportTask.OrganizationLink, SimpleModel.Date, new LoadDataContext(false, CACHE_MODE.ReadAndWrite));

                                if (column == null)
                                {
                                    break;
                                }

                                // Collects form, budget, period, table, column, row and group
                                // codes, the organization codes and the detalization rules of this
                                // saved form into one description for the extension.
                                var arg = new SvodReportCellDescription
                                {
                                    FormLink = SimpleModel.ReportTask.FormLink,
                                    FormCode = SimpleModel.ReportTask.FormCode,
                                    BudgetCode = SimpleModel.ReportTask.BudgetCode,
                                    BudgetName = SimpleModel.ReportTask.BudgetName,
                                    ColumnLink = column.ColumnLink,
                                    ColumnKey = column.Key,
                                    ColumnOrder = column.Order,
                                    Date = SimpleModel.Date,
                                    IsSvod = SimpleModel.SavedForm.IsSvod,
                                    TableLink = SimpleModel.TableDescription.TableLink,
                                    TableOrder = SimpleModel.TableDescription.Order,
                                    PeriodType = (int)SimpleModel.ReportTask.PeriodType,
                                    PeriodNumber = SimpleModel.ReportTask.PeriodNumber,
                                    PeriodYear = SimpleModel.ReportTask.Year,
                                    RowCode = row["CODE"].ToString(),
                                    GroupCode = SimpleModel.TableDescription.GroupDictionLink.HasValue
                                        ? row[SimpleModel.GroupCodeColumn.Key].ToString()
                                        : string.Empty,
                                    OrganizationCode = organization["CODE"].ToString(),
                                    OrganziationInn = organization["INN"].ToString(),
                                    OrganizationKpp = organization["KPP"].ToString(),
                                    Rules = LoadDataModel.GetReportCellDetalizeRules(DataSource, SimpleModel.SavedForm.LinkSavedForm, new LoadDataContext(false, CACHE_MODE.ReadAndWrite))
                                };

                                // Returned through result2; the completion callback reads it from
                                // the background handler's Result.
                                result2 = arg;
                                break;
                            }
                        case SpecialKsViewsOperationRelations.LOAD_HTML_TEMPLATE:
                            result2 = BaseDictionaryModel2.GetHtmlTemplateFileContent(DataSource, args.ObjectCodes.Single());
                            break;

                        case ObjectViewOperationRelations.GROUP_BY_CODE_PART:
                            {
                                var parameters = args.Additional as SerializableDictionary<string, object>;
                                if (parameters != null)
                                {
                                    SimpleModel.PrepareGroupByCode(parameters);
                                }
                                break;
                            }
                    }

                    return true;
                }, new object[0]
            ).OnCompleted((s2, e2) =>
                {
                    switch (args.OperationCode)
                    {
                        case ObjectViewOperationRelations.SMETA_DETALIZE:
                            {
                                // Detalization is carried out by the first active
                                // IDetailingSvodReportCellExtension add-in; without one, or
                                // without a cell description in the result, nothing happens.
                                IDetailingSvodReportCellExtension detailingExtension =
                                    PlatformAddinManager.GetActiveExtensions<IDetailingSvodReportCellExtension>().FirstOrDefault();
                                if (detailingExtension == null)
                                {
                                    break;
                                }

                                IBackgroundHandler bghandler = s2 as IBackgroundHandler;
                                if (bghandler == null)
                                {
                                    break;
                                }

                                var data = bghandler.Result as SvodReportCellDescription;
                                if (data == null)
                                {
                                    break;
                                }

                                detailingExtension.DetailSvodReportCell(data);
                                break;
                            }
                        case SpecialKsViewsOperationRelations.PRINT_TABLE:
                            {
                                var parameters = (SerializableDictionary<string, object>)args.Additional;
                                // The printed file is opened by the operating system on the
                                // desktop client only; the web client leaves it to the caller.
                                var fileName = parameters["FILE_NAME"].ToString();
                                if (!SvodApplication.IsWebClient)
                                {
                                    // открыть файл средствами системы
                                    System.Diagnostics.Process.Start(fileName);
                                }
                                
                                break;
                            }
                        case ObjectViewOperationRelations.GROUP_BY_CODE_PART:
                            // When the report had no changes before grouping, its edit state is
                            // cleared, so the regrouping alone does not count as an edit.
                            if (hasChanges == false)
                            {
                                if (reportView != null)
                                {
                                    reportView.SetEditState(false);
                                }
                            }

                            View.AfterReportTableGroupOperation(args);
                            break;
                    }
                }
            ).OnFailed((sender2, e2) =>
                {
                    ErrorHelper.ShowAndLogError(e2.Message, e2);
                }
            ).OnProgress(OnProgress));
        }

        /// <summary>
        /// Applies a numeric data operation (zero, share, multiply, rounding) to the listed saved
        /// rows. Each operation maps to a model method taking a background handler and the row
        /// links.
        /// </summary>
        void DoModifyDataOperation(ObjectGroupOperationEventArgs args)
        {
            // More than 100 links go to the background. Example: 100 links run on the calling
            // thread, 101 start a background command; a null list runs on the calling thread.
            bool runInBackground = (args.ObjectLinks != null) && (args.ObjectLinks.Count > 100);
            Action<IBackgroundHandler, List<int>> action = null;
            switch (args.OperationCode)
            {
                case ObjectViewOperationRelations.SET_TO_ZERO:
                    action = SimpleModel.SetToZero;
                    break;
                case ObjectViewOperationRelations.SHARE:
                    action = SimpleModel.Share;
                    break;
                case ObjectViewOperationRelations.MULTIPLY:
                    action = SimpleModel.Multiply;
                    break;
                case ObjectViewOperationRelations.ROUND_TO_INT:
                    action = SimpleModel.RoundToInt;
                    break;
                case ObjectViewOperationRelations.ROUND_TO_FLOAT:
                    action = SimpleModel.RoundToFloat;
                    break;
            }

            var reportView = this.GetReportView();
            var context = GetReportViewContext();
            if (reportView != null)
            {
                reportView.StartGroupOperations();
            }
            View.BeforeGroupOperations();

            // If the code matched none of the five operations, action stays null and no operation
            // runs.
            if (action != null)
            {
                if (runInBackground)
                {
                    // Uses the same group-operation bracket and context fallback as column copy
                    // and clear.
                    this.BeginBackgroundCommand(
                            "Пересчет документа...",
                            new BackgroundHandlerInViewContextBuilder(
                            (IBackgroundHandler bghandler2, out object result2, object[] args2) =>
                            {
                                result2 = null;
                                action(bghandler2, args.ObjectLinks);
                                return true;
                            }, new object[0]
                        ).OnCompleted((sender2, e2) =>
                            {
                                if (reportView != null)
                                {
                                    reportView.EndGroupOperations();
                                }
                                View.AfterGroupOperations();
                            }
                        ).OnFailed((sender3, e3) =>
                            {
                                if (reportView != null)
                                {
                                    reportView.EndGroupOperations();
                                }
                                View.AfterGroupOperations();
                                ErrorHelper.ShowAndLogError(e3.Message, e3);
                            }
                        ).OnProgress(OnProgress), context ?? ViewContext);
                    return;
                }

                // On the synchronous path the group-operation bracket is closed inline, the same
                // way as on the background path.
                action(null, args.ObjectLinks);
                if (reportView != null)
                {
                    reportView.EndGroupOperations();
                }
                View.AfterGroupOperations();
            }
        }

        /// <summary>
        /// Rebuilds the table for a new sidewall visibility mode with the report's attributes, then
        /// tells the view which way it was shown.
        /// </summary>
        void View_ChangeSidewallVisible(IReportTableView2 sender, SidewallVisibleEventArgs args)
        {
            var reportView = this.GetReportView();
            // On the web client the change flag is always false, so the edit state is always reset
            // after rebuilding there.
            var hasChanges = !SvodApplication.IsWebClient && (reportView != null) && reportView.HasChanges;
            BeginBackgroundCommand("Построение таблицы отчета...", new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler bghandler2, out object result2, object[] args2) =>
                {
                    result2 = null;
                    var attrs = AttributeUtils.GetAttributesDictionary(SimpleModel.ReportModel.AttributesDictionary);
                    SimpleModel.SetSidewallVisibleMode(bghandler2, attrs);
                    return true;
                }, new object[0]
            ).OnCompleted((sender2, e2) =>
                {
                    // Resets the report's edit state only when it had no changes before the
                    // rebuild, so the rebuild alone does not mark the report as edited.
                    if (hasChanges == false)
                    {
                        if (reportView != null)
                        {
                            reportView.SetEditState(false);
                        }
                    }
                    View.AfterChangeSidewallVisible(args.OnShown);
                }
            ).OnFailed((sender3, e3) =>
            {
                ErrorHelper.ShowAndLogError(e3.Message, e3);
                View.AfterChangeSidewallVisible(args.OnShown);
            }));
        }

        /// <summary>
        /// Collects the lookup data a paste needs and runs the paste itself in the background
        /// worker. AfterPaste is called on success, failure and termination alike.
        /// </summary>
        void View_Paste(IReportTableView2 sender, PasteCellsEventArgs args)
        {
            BeginBackgroundCommand("Вставка...", new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    // The group table is loaded only for tables with a group dictionary; otherwise
                    // null is passed to the paste.
                    var sidewall = SimpleModel.GetSidewallTable(SidewallVisibleType.Attributes);
                    DataTable groupDataTable = null;
                    if (SimpleModel.TableDescription.GroupDictionLink.HasValue)
                    {
                        var dataSet = SimpleModel.GetGroups(SidewallVisibleType.Attributes);
                        groupDataTable = UniDictModel.GetDataTable(dataSet);
                    }
                    SerializableDictionary<int, DataSet> dictionaries = SimpleModel.GetDictionariesForAutoValue();

                    // The view's paste runs on the background worker with the lookup data gathered
                    // above.
                    View.DoPaste(args.PasteMode, sidewall, groupDataTable, dictionaries);
                    return true;
                }, new object[0]
            ).OnCompleted((s2, e2) =>
                {
                    View.AfterPaste();
                }
            ).OnFailed((s3, e3) =>
                {
                    View.AfterPaste();
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                }
            ).OnTerminate(s4 =>
                {
                    View.AfterPaste();
                    return false;
                }
            ).OnProgress(OnProgress));
        }

        /// <summary>
        /// Applies the active group to the view. Tables without a group code column are left
        /// untouched.
        /// </summary>
        void View_LoadGroup(IReportTableView2 sender, SidewallVisibleEventArgs args)
        {
            if (SimpleModel.GroupCodeColumn != null)
            {
                var reportView = this.GetReportView();
                var hasChanges = (reportView != null) && reportView.HasChanges;
                if (SimpleModel.ActiveGroup != null)
                {
                    // With an active group, the view is filtered to rows whose group column equals
                    // the group's code.
                    View.SetFilter(
                        new Dictionary<string, object>
                        {
                            {SimpleModel.GroupCodeColumn.Key, SimpleModel.ActiveGroup.Code}
                        }
                    );
                }
                // Like the sidewall rebuild, the edit state is cleared only when the report had no
                // changes beforehand.
                if (hasChanges == false)
                {
                    if (reportView != null)
                    {
                        reportView.SetEditState(false);
                    }
                }

                // A table showing a group tree also rebuilds its sidewall, passing on the same
                // OnShown flag.
                if (SimpleModel.ShowGroupTree)
                {
                    View_ChangeSidewallVisible(View, new SidewallVisibleEventArgs(SimpleModel) { OnShown = args.OnShown });
                }
            }
        }

        /// <summary>
        /// Deletes all data of one group in the background.
        /// </summary>
        void View_DeleteGroup(IReportTableView2 sender, DeleteGroupEventArgs args)
        {
            BeginBackgroundCommand("Удаление данных группы...", new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    SimpleModel.DeleteReportGroup(args.GroupLink);
                    return true;
                }, new object[0]
            ).OnCompleted((s2, e2) =>
                {
                    // Success is reported through AfterPaste; on failure only the error is shown.
                    View.AfterPaste();
                }
            ).OnFailed((s3, e3) =>
                {
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                }
            ).OnProgress(OnProgress));
        }

        #endregion
    }
}
