/*
 * Presenter that links the report table structure editor to its model. View events are wired in
 * SubscribeToViewEvents and turned into model calls. Sidewall, group and preview work runs as
 * background commands whose completion callbacks tell the view to refresh. Dictionary picking is a
 * two-step exchange keyed by relation id: GetSelectablePresenterKey picks the dialog presenter,
 * and OnValuesSelected applies the chosen rows to the model or to a data table and then hands them
 * to the view. The preview grid's filter, sort and check events act on the model's
 * TablePreviewOutcome, and closing drops the model's sidewall database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.ReportStruct;
using Allabex.Svod.DomainObjects.ModelIdentifiers.ReportStruct;
using Allabex.Svod.Views.UI.ReportStruct;
using System.Data;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils.Interfaces.Dictionary;
using Allabex.Svod.Views.UI.Dictionary.UniDict;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Allabex.Svod.Utils.Structures.ReportStruct;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.Utils.Enums;
using Microsoft.Win32;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.Multithreading;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Objects;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Views.Events;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.HostContainer.Style;

namespace Allabex.Svod.DomainPresenters.Presenters.ReportStruct
{
    /// <summary>
    /// Works on one table of a report, with SimpleModel as its model; the parent report's presenter
    /// is found through the ReportPresenter property.
    /// </summary>
    public class ReportTableStructPresenter : BaseSvodSimplePresenter<IReportTableStructView, ReportTableStructModel>
    {
        #region вспомогательные свойства
        /// <summary>
        /// Parent report presenter. The model search runs again on every access, so the result
        /// always reflects the presenters open at that moment.
        /// </summary>
        private ReportStructPresenter ReportPresenter
        {
            get
            {
                // Finds the ReportStructModel whose outcome identifier, read as a
                // ReportStructIdentifier, has a Link equal to this table's FormLink, i.e. the
                // report form this table belongs to.
                ModelKey modelKey = ModelSeeker.FindModelKey<ReportStructModel>(key =>
   ((ReportStructIdentifier)key.OutcomeID).Link ==
   SimpleModel.OutcomeIdentifier.FormLink);
                // No open report model for this form gives null rather than an exception.
                if (modelKey == null)
                    return null;
                return this.ResolveSimplePresenter<ReportStructPresenter>(modelKey.OutcomeID);
            }
        }
        #endregion

        #region Параметры подключения обработчиков событий
        /// <summary>
        /// Base subscriptions are made first; every view event below maps one-to-one onto a private
        /// handler of this presenter.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.UniDictRequest += view_UniDictRequest;
            View.OpenUniDict += view_OpenUniDict;
            View.ClearSidewall += view_ClearSidewall;
            View.ClearGroup += view_ClearGroup;
            View.SetSidewall += view_SetSidewall;
            View.SetGroup += view_SetGroup;
            View.EnableSaveButton += view_ActivateSaveButton;
            View.AddTableColumn += view_AddTableColumn;
            View.ColumnUp += view_ColumnUp;
            View.ColumnDown += view_ColumnDown;
            View.AddGroup += view_AddGroup;
            View.SplitColumn += view_SplitColumn;
            View.SwitchToSingleCode += view_SwitchToSingleCode;
            View.SwitchToCompositeCode += view_SwitchToCompositeCode;
            View.TryCreatePreview += View_TryCreatePreview;
            // The filter, check and sort handlers are attached only when the view has a grid
            // helper, since they serve only the preview grid.
            if ((View as IListWithLocalDbView).GridHelper != null)
            {
                (View as IListWithLocalDbView).FilterChanged += OnFilterChanged;
                (View as IListWithLocalDbView).GridChecked += OnGridChecked;
                (View as IListWithLocalDbView).SortChanged += OnSortChanged;
            }
        }

        /// <summary>
        /// Detaches the same handlers in the same order as SubscribeToViewEvents, leaving the base
        /// class to detach its own last, the reverse of subscription.
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            View.UniDictRequest -= view_UniDictRequest;
            View.OpenUniDict -= view_OpenUniDict;
            View.ClearSidewall -= view_ClearSidewall;
            View.ClearGroup -= view_ClearGroup;
            View.SetSidewall -= view_SetSidewall;
            View.SetGroup -= view_SetGroup;
            View.EnableSaveButton -= view_ActivateSaveButton;
            View.AddTableColumn -= view_AddTableColumn;
            View.ColumnUp -= view_ColumnUp;
            View.ColumnDown -= view_ColumnDown;
            View.AddGroup -= view_AddGroup;
            View.SplitColumn -= view_SplitColumn;
            View.SwitchToSingleCode -= view_SwitchToSingleCode;
            View.SwitchToCompositeCode -= view_SwitchToCompositeCode;
            View.TryCreatePreview -= View_TryCreatePreview;
            (View as IListWithLocalDbView).FilterChanged -= OnFilterChanged;
            (View as IListWithLocalDbView).GridChecked -= OnGridChecked;
            (View as IListWithLocalDbView).SortChanged -= OnSortChanged;
            base.UnsubscribeFromViewEvents();
        }
        #endregion

        #region Прогресс
        /// <summary>
        /// Progress handler used by the preview command. A loader progress message is shown when
        /// one is present; otherwise the base OnProgress reports it.
        /// </summary>
        private void OnProgress2(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            if (!ShowProgressMessage(sender, e))
                OnProgress(sender, e);
        }

        /// <summary>
        /// Returns true whenever the user state is a non-empty object array and the sender is a
        /// background handler. In that case the base progress display is skipped even when the
        /// first element is not a DataLoaderProgressState, and then no message is shown at all.
        /// </summary>
        private bool ShowProgressMessage(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            var userState = e.UserState as object[];
            if (userState != null && userState.Length != 0 && sender is IBackgroundHandler)
            {
                var progressState = userState[0] as DataLoaderProgressState<SchemableRelationalOutcome>;
                if (progressState != null)
                    ModelUtils.ShowBgState(sender as IBackgroundHandler, 0, progressState.Message);
                return true;
            }
            return false;
        }
        #endregion

        #region Выбор значений
        /// <summary>
        /// Maps a selection request's relation id to the presenter that will show the pick list,
        /// usually in a dialog with a fixed caption. Relation ids not listed return null.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewEventArgs)
        {
            string relationId = selectingViewEventArgs.RelationID;
            switch (relationId)
            {
                case "REPORT_AUTOFILL_GROUPS":
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter), selectingViewEventArgs.RelationID);
                case "DICTIONARY_BUDG":
                    // The budget and budget type dictionaries carry over the request's outcome
                    // identifier, so they open in the caller's context.
                    return new SelectablePresenterKey(typeof(BudgetsDictionaryPresenter), selectingViewEventArgs.RelationID, selectingViewEventArgs.OutcomeIdentifier,
                        new FrameContext(FrameType.Dialog) { FrameInfo = new FrameInfo { Text = "Справочник бюджетов" } });
                case "DICTIONARY_BUDG_TYPE":
                    return new SelectablePresenterKey(typeof(BudgetTypesDictionaryPresenter), selectingViewEventArgs.RelationID, selectingViewEventArgs.OutcomeIdentifier,
                        new FrameContext(FrameType.Dialog) { FrameInfo = new FrameInfo { Text = "Справочник типов бюджетов" } });
                case "DICTIONARY_ATTRIBUTE":
                    return new SelectablePresenterKey(typeof(AttributesDictionaryPresenter), selectingViewEventArgs.RelationID, selectingViewEventArgs.OutcomeIdentifier,
                        new FrameContext(FrameType.Dialog) { FrameInfo = new FrameInfo { Text = "Справочник атрибутов" } });
                // Column attribute picking reuses the attributes dictionary, but the key is built
                // with relation id "DICTIONARY_ATTRIBUTE" instead of this request's id.
                case "ATTRIBUTES_COLUMN":
                    return new SelectablePresenterKey(typeof(AttributesDictionaryPresenter), "DICTIONARY_ATTRIBUTE", selectingViewEventArgs.OutcomeIdentifier,
                        new FrameContext(FrameType.Dialog) { FrameInfo = new FrameInfo { Text = "Справочник атрибутов" } });
                // The universal dictionary tree opens under "UNIDICT_TREE" with a new, empty
                // BaseDictionaryIdentifier rather than the caller's identifier.
                case "UNIDICT_ITEM":
                    return new SelectablePresenterKey(typeof(UniDictTreePresenter2), "UNIDICT_TREE", new BaseDictionaryIdentifier(),
                        new FrameContext(FrameType.Dialog) { FrameInfo = new FrameInfo { Text = "Универсальный справочник" } });
                // Group columns may only come from universal dictionaries, so system dictionaries
                // are neither allowed nor preselected.
                case "GROUP_COLUMN":
                    return new SelectablePresenterKey(typeof(UniDictColumnSelectPresenter), "UNIDICT_COLUMN_SELECT",
                        new UniDictColumnSelectIdentifier { AllowSelectSystemDiction = false, SelectFromSystemDiction = false },
                        new FrameContext(FrameType.Dialog) { FrameInfo = new FrameInfo { Text = "Выберите колонку" } });
                // Both ids expect Current to be a ColumnDescription, and the cast throws for
                // anything else.
                case "UNIDICT_COLUMN_SELECT":
                case "COL":
                    {
                        // Example: a data column already bound to a system dictionary opens the
                        // picker with system dictionaries both allowed and preselected; a non-data
                        // column gets neither.
                        var column = (ColumnDescription)selectingViewEventArgs.Current;
                        return new SelectablePresenterKey(typeof(UniDictColumnSelectPresenter), "UNIDICT_COLUMN_SELECT",
                            new UniDictColumnSelectIdentifier
                            {
                                AllowSelectSystemDiction = column.IsData,
                                SelectFromSystemDiction = column.ColumnDictionType == ColumnDictionType.SystemDiction
                            },
                            new FrameContext(FrameType.Dialog) { FrameInfo = new FrameInfo { Text = "Выберите колонку" } });
                    }
                // These two keys pass no identifier or frame context, so the defaults of
                // SelectablePresenterKey apply.
                case "UNIDICT_SELECT":
                    return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter), "UNIDICT_SELECT");
                case "SYSTEM_DICTION_COLUMN":
                    return new SelectablePresenterKey(typeof(SystemDictionsColumnsPresenter));
                default:
                    return null;
            }
        }

        /// <summary>
        /// Applies the rows picked in a dialog according to the relation id of the modifying
        /// context. Whatever branch runs, including none for an unknown id, the view's Select is
        /// called afterwards with the same values, so the view always sees the selection.
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            string relationId = modifyingContext.RelationID;
            switch (relationId)
            {
                case "REPORT_AUTOFILL_GROUPS":
                    // Each selected row is applied to the model's auto-fill groups in selection
                    // order.
                    foreach (SerializableDictionary<string> row in selectedValues)
                        SimpleModel.ModifyAutoFillGroup(row);
                    break;
                case "DICTIONARY_ATTRIBUTE":
                    {
                        // Here Current is the attribute DataTable itself; no extra column values
                        // are passed to the parent.
                        var table = (DataTable)modifyingContext.Current;
                        ReportPresenter.SelectedAttribute(table, selectedValues, SimpleModel, null);
                        break;
                    }
                case "DICTIONARY_BUDG":
                    {
                        // Current is a two-item list: element 0 is the target DataTable and
                        // element 1 the int link of the column the budgets attach to.
                        var current = (List<object>)modifyingContext.Current;
                        var table = (DataTable)current[0];
                        var columnLink = (int)current[1];
                        foreach (SerializableDictionary<string> row in selectedValues)
                        {
                            DataRow newRow = table.NewRow();
                            // Each new row gets a fake link as its key, since it does not exist in
                            // the database yet.
                            newRow["LINK_COL_BUDGET"] = SvodConstants.GetFakeLink();
                            newRow["LINK_COL"] = columnLink;
                            newRow["LINK_BUDGET"] = Convert.ToInt32(row["LINK_BUDGET"]);
                            // TYPE 1 marks a row tied to a single budget, so the budget type link
                            // is left as DBNull. The budget type branch below is the mirror case
                            // with TYPE 0.
                            newRow["LINK_BUDGET_TYPE"] = DBNull.Value;
                            newRow["TYPE"] = 1;
                            newRow["CODE"] = row["CODE"];
                            newRow["NAME"] = row["NAME"];
                            table.Rows.Add(newRow);
                        }
                        break;
                    }
                // Same list shape as the budget case. Here LINK_BUDGET is DBNull and
                // LINK_BUDGET_TYPE is filled, so TYPE tells which of the two links a row holds.
                case "DICTIONARY_BUDG_TYPE":
                    {
                        var current = (List<object>)modifyingContext.Current;
                        var table = (DataTable)current[0];
                        var columnLink = (int)current[1];
                        foreach (SerializableDictionary<string> row in selectedValues)
                        {
                            DataRow newRow = table.NewRow();
                            newRow["LINK_COL_BUDGET"] = SvodConstants.GetFakeLink();
                            newRow["LINK_COL"] = columnLink;
                            newRow["LINK_BUDGET"] = DBNull.Value;
                            newRow["LINK_BUDGET_TYPE"] = Convert.ToInt32(row["LINK_BUDGET_TYPE"]);
                            newRow["TYPE"] = 0;
                            newRow["CODE"] = row["CODE"];
                            newRow["NAME"] = row["NAME"];
                            table.Rows.Add(newRow);
                        }
                        break;
                    }
                // Same two-item Current as the budget cases. The column link is passed on so each
                // attribute row the parent creates is tied to that column through LINK_COL.
                case "ATTRIBUTES_COLUMN":
                    {
                        var current = (List<object>)modifyingContext.Current;
                        var table = (DataTable)current[0];
                        var columnLink = (int)current[1];
                        ReportPresenter.SelectedAttribute(table, selectedValues, SimpleModel, new Dictionary<string, object> { { "LINK_COL", columnLink } });
                        break;
                    }
                // Binds a column to the first selected dictionary column; any further selected
                // rows are ignored.
                case "UNIDICT_COLUMN_SELECT":
                    {
                        var column = (ColumnDescription)modifyingContext.Current;
                        SerializableDictionary<string> row = (SerializableDictionary<string>)selectedValues[0];
                        int dictionLink = Convert.ToInt32(row["LINK_DICTION"]);
                        // A positive LINK_DICTION means a universal dictionary. Zero or a negative
                        // value is taken as a system dictionary, named by its dictionary code and
                        // column code.
                        if (dictionLink > 0)
                        {
                            column.DictionLink = Convert.ToInt32(row["LINK_DICTION"]);
                            column.ColumnDictionType = ColumnDictionType.UniDict;
                        }
                        else
                        {
                            column.ColumnDictionType = ColumnDictionType.SystemDiction;
                            column.SystemDictionCode = row["DICTION_CODE"].ToString();
                            column.SystemDictionColName = row["CODE"].ToString();
                        }
                        // Sidewall columns always take the row's order as the sidewall order.
                        // Other columns take it as the brick order only when bound to a universal
                        // dictionary. Example: LINK_DICTION 0 on a non-sidewall column sets no
                        // order at all.
                        if (column.IsSidewall)
                            column.DictionColOrderSidewall = Convert.ToByte(row["DICTION_COL_ORDER"]);
                        else if (dictionLink > 0)
                            column.DictionColOrderBrick = Convert.ToByte(row["DICTION_COL_ORDER"]);
                        // Length is copied only when the column's Type flag is true.
                        if (column.Type)
                            column.Length = Convert.ToInt32(row["LENGTH"]);
                        // Binding a column clears DictionRelation and marks the column changed.
                        // DictionCheck is set to true only if it was unset, keeping an explicit
                        // choice.
                        column.DictionRelation = false;
                        column.HasChanges = true;
                        if (!column.DictionCheck.HasValue)
                            column.DictionCheck = true;
                        // An existing name is kept; only an empty one is filled from the
                        // dictionary column name, trimmed.
                        if (string.IsNullOrEmpty(column.Name))
                            column.Name = row["COLUMN_NAME"].ToString().Trim();
                        break;
                    }
                case "COL":
                    {
                        // Only the first selected row is used; its dictionary link and the whole
                        // row go to the model as a new sidewall column.
                        SerializableDictionary<string> row = (SerializableDictionary<string>)selectedValues[0];
                        int dictionLink = Convert.ToInt32(row["LINK_DICTION"]);
                        SimpleModel.AddSidewallColumn(dictionLink, row);
                        break;
                    }
                case "UNIDICT_SELECT":
                    // The request's Current is passed through untouched; the parent presenter
                    // decides what it refers to.
                    ReportPresenter.SelectedUniDict(modifyingContext.Current, selectedValues);
                    break;
                case "GROUP_COLUMN":
                    // The selected column is added only when the table already has at least one
                    // group column, as counted by GetGroupColumns with false. Otherwise the pick
                    // is dropped, though the view is still told of it.
                    if (ReportTableStructModel.GetGroupColumns(SimpleModel.TableDescription, SimpleModel.Columns, false).Count > 0)
                        SimpleModel.AddGroupColumn(selectedValues[0]);
                    break;
                case "SYSTEM_DICTION_COLUMN":
                    {
                        // Only the column name is replaced from the first row's CODE. The system
                        // dictionary code set earlier is kept.
                        var column = (ColumnDescription)modifyingContext.Current;
                        column.SystemDictionColName = selectedValues[0]["CODE"].ToString();
                        column.HasChanges = true;
                        break;
                    }
            }
            ((ISelectedView)View).Select(sender, selectedValues, modifyingContext, SimpleModel);
        }
        #endregion

        /// <summary>
        /// The sidewall database is dropped before the base close runs, so the model still holds it
        /// while it is removed.
        /// </summary>
        public override void OnClosed()
        {
            SimpleModel.TryDropSidewallDb();
            base.OnClosed();
        }

        #region Обработчики событий отображения
        /// <summary>
        /// Fills args.UniDict for the view. A loaded dictionary is taken from the model's cache.
        /// Otherwise it is loaded at once when already on a worker thread, or started as a
        /// background command.
        /// </summary>
        private void view_UniDictRequest(IReportTableStructView sender, UniDictRequestEventArgs args)
        {
            int dictionLink = args.DictionLink;
            // A cache entry holding null does not count as loaded; the code falls through and
            // loads the dictionary again.
            if (SimpleModel.Dictions.ContainsKey(dictionLink))
            {
                args.UniDict = SimpleModel.Dictions[dictionLink];
                if (args.UniDict != null)
                    return;
            }
            if (IsInThread)
            {
                // On a worker thread the load runs inline with no background handler, so no
                // progress is reported.
                args.UniDict = SimpleModel.LoadDictionary(null, DataSource, dictionLink);
            }
            else
            {
                // In this branch args.UniDict is set from inside the background command. A null
                // result is turned into an exception so the failure reaches SaveAndShowSvodError.
                BeginBackgroundCommand("Загрузка справочника...",
                   BghInViewContextBuilder.FromBackgroundCommand((bgHandler, out result, parameters) =>
                   {
                       result = null;
                       args.UniDict = SimpleModel.LoadDictionary(bgHandler, DataSource, dictionLink);
                       if (args.UniDict == null)
                           throw new Exception("Ошибка при получении справочника боковика...");
                       return true;
                   }).OnFailed((sender2, e2) => Tasks.Tasks.SaveAndShowSvodError(e2.Message, e2)));
            }
        }
        private void view_OpenUniDict(IReportTableStructView sender, OpenUniDictDictionaryEventArgs args)
        {
            int dictionLink = args.DictionLink;
            // Opens the universal dictionary with the given link for viewing; nothing in this
            // model changes.
            UniDictTreePresenter.OpenDictionary(DataSource, dictionLink);
        }

        private void view_ClearSidewall(IReportTableStructView sender, EventArgs args)
        {
            SimpleModel.ClearSidewall();
        }

        private void view_ClearGroup(IReportTableStructView sender, EventArgs args)
        {
            SimpleModel.ClearGroup();
        }

        /// <summary>
        /// Replaces or sets the table's sidewall dictionary in the background and calls
        /// AfterSetSidewall on the view when done.
        /// </summary>
        private void view_SetSidewall(IReportTableStructView sender, SetTableSidewallEventArgs args)
        {
            int dictionLink = args.SidewallDictionLink;
            // The table description is read before the command starts, and the command checks its
            // sidewall link.
            var tableDescription = SimpleModel.TableDescription;
            BeginBackgroundCommand("Обновление структуры отчета...",
                BghInViewContextBuilder.FromBackgroundCommand((bgHandler, out result, args2) =>
                {
                    result = null;
                    // With a sidewall already set, the model moves from the old dictionary link to
                    // the new one. Without one, the model is cleared first and the new sidewall is
                    // set from scratch.
                    if (tableDescription.SidewallDictionLink.HasValue)
                        SimpleModel.ChangeSidewall(bgHandler, tableDescription.SidewallDictionLink.Value, dictionLink);
                    else
                    {
                        SimpleModel.ClearSidewall();
                        SimpleModel.SetSidewall(bgHandler, dictionLink);
                    }
                    return true;
                }).OnCompleted((s2, e2) => sender.AfterSetSidewall())
                    .OnFailed((s3, e3) => Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3)));
        }

        /// <summary>
        /// Unlike the sidewall, grouping is always cleared before the new group dictionary is set;
        /// no in-place change is attempted.
        /// </summary>
        private void view_SetGroup(IReportTableStructView sender, SetTableGroupEventArgs args)
        {
            int dictionLink = args.GroupDictionLink;
            BeginBackgroundCommand("Обновление структуры отчета...",
                BghInViewContextBuilder.FromBackgroundCommand((bgHandler, out result, args2) =>
                {
                    result = null;
                    SimpleModel.ClearGroup();
                    SimpleModel.SetGroup(bgHandler, dictionLink);
                    return true;
                }).OnCompleted((s2, e2) => sender.AfterSetGroup())
                    .OnFailed((s3, e3) => Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3)));
        }

        /// <summary>
        /// Saving belongs to the parent report, so its view's save button is enabled, and only when
        /// that view exists.
        /// </summary>
        private void view_ActivateSaveButton(IReportTableStructView sender, EventArgs args)
        {
            var reportStructView = ReportPresenter.View;
            if (reportStructView != null)
                reportStructView.ActivateSaveButton();
        }

        /// <summary>
        /// Column and group editing below calls the model directly on the calling thread, with no
        /// background command.
        /// </summary>
        private void view_AddTableColumn(IReportTableStructView sender, AddTableColumnEventArgs args)
        {
                SimpleModel.AddColumn(args.GroupIndex, args.TypeCol);
        }

        private void view_ColumnUp(IReportTableStructView sender, TableColumnMoveEventArgs args)
        {
                SimpleModel.ColumnUp(args.Column);
        }

        private void view_ColumnDown(IReportTableStructView sender, TableColumnMoveEventArgs args)
        {
                SimpleModel.ColumnDown(args.Column);
        }

        private void view_AddGroup(IReportTableStructView sender, EventArgs args)
        {
                SimpleModel.AddGroup();
        }

        private void view_SplitColumn(IReportTableStructView sender, SplitTableColumnsEventArgs args)
        {
                SimpleModel.SplitCodeColumn(args.SplitResult);
        }

        /// <summary>
        /// Code switching runs inline and passes a null background handler, so no progress is
        /// shown.
        /// </summary>
        private void view_SwitchToSingleCode(IReportTableStructView sender, EventArgs args)
        {
                SimpleModel.SwitchToSingleCode(null, DataSource);
        }

        private void view_SwitchToCompositeCode(IReportTableStructView sender, EventArgs args)
        {
                SimpleModel.SwitchToCompositeCode(null, DataSource);
        }

        /// <summary>
        /// Builds the sidewall preview table for the view's sidewall date; tables with no sidewall
        /// dictionary are skipped.
        /// </summary>
        private void View_TryCreatePreview(IReportTableStructView sender, EventArgs args)
        {
            if (!SimpleModel.TableDescription.SidewallDictionLink.HasValue) return;

            // Failures are shown as an HTML protocol headed by the table name, with line breaks
            // converted to <br>. Progress goes through OnProgress2 so loader messages are shown.
            BeginBackgroundCommand("Подготовка таблицы к просмотру...", BghInViewContextBuilder.FromBackgroundCommand((bgHandler, out result, args2) =>
            {
                result = null;
                SimpleModel.CreateSidewallTable(bgHandler, View.SidewallDate);
                return true;
            }).FailMessageResolver(exception => "Ошибка при подготовке таблицы к просмотру").OnCompleted((s2, e2) => sender.AfterCreatePreview()).OnFailed((s3, e3) => (View as IBaseSvodView).ShowHtmlProtocol(e3.Message.Replace(Environment.NewLine, "<br>"), String.Format("Ошибка при подготовке таблицы '{0}' к просмотру", SimpleModel.TableDescription.Name))).OnProgress(OnProgress2));
        }
        #endregion

        #region Обработчики событий
        /// <summary>
        /// Filtering is prepared on a background command. The table name it yields is captured in a
        /// local and handed to SortingFilteringPrepared when the command completes; the host
        /// container's buttons are hidden meanwhile.
        /// </summary>
        private void OnFilterChanged(object sender, SortFilterChangedEventArgs e)
        {
            string tableName = null;
            BeginBackgroundCommand("Фильтрация записей...", BghInViewContextBuilder.FromBackgroundCommand((bgHadler, out result, parameters) =>
            {
                tableName = BaseDictionaryPresenter.PrepareSortingFiltering(e, SimpleModel.TablePreviewOutcome);
                result = null;
                return true;
            }).OnCompleted((s1, e1) => BaseDictionaryPresenter.SortingFilteringPrepared(View, e1, e, tableName)).OnFailed((s2, e2) => Tasks.Tasks.SaveAndShowSvodError("Ошибка при фильтрации записей", e2)).FailMessageResolver(error => "Ошибка при фильтрации записей"),
            new ViewContext.OverrideProperties {HostContainerStyle = new HostContainerStyle {ButtonsVisible = false}});
        }

        /// <summary>
        /// Select-all and deselect-all are marked inline. The grid is refreshed with 1 for
        /// select-all and 0 for deselect-all, and the callback is invoked with null. Other checking
        /// modes run as a background command.
        /// </summary>
        private void OnGridChecked(object sender, BatchCheckedEventArgs e)
        {
            if (e.Mode == CheckingMode.AllSelect || e.Mode == CheckingMode.AllDeselect)
            {
                MarkDataTable(e.TableName, e.CheckedColumn, e.SelectedIds.ToArray(), e.Mode, e.ActiveRowCheckedValue, e.IsSorted);
                View.RefreshGrid(new RefreshGridState(e.SelectedIds, e.CheckedColumn, e.Mode == CheckingMode.AllSelect ? 1 : 0));
                if (e.BatchCheckCallback != null)
                    e.BatchCheckCallback(null);
            }
            else
            {
                // The background form passes its values as an argument array read by the
                // object-array overload, and completion goes to MarkDataTableCompleted.
                BeginBackgroundCommand(String.Format("Маркировка записей..."), BghInViewContextBuilder.FromBackgroundCommand(MarkDataTable,
                    e.TableName, e.CheckedColumn, e.SelectedIds.ToArray(), e.Mode, e.ActiveRowCheckedValue, e.IsSorted, e.BatchCheckCallback).OnCompleted(MarkDataTableCompleted)
                    .OnFailed((s, e2) => Tasks.Tasks.SaveAndShowSvodError("Ошибка при маркировке записей", e2))
                    .FailMessageResolver(error => "Ошибка при маркировке записей"),
                    new ViewContext.OverrideProperties { HostContainerStyle = new HostContainerStyle { ButtonsVisible = false } });
            }
        }

        /// <summary>
        /// Same flow as OnFilterChanged, differing only in its messages: the table name is captured
        /// in the background and applied to the view on completion.
        /// </summary>
        private void OnSortChanged(object sender, SortFilterChangedEventArgs e)
        {
            string tableName = null;
            BeginBackgroundCommand("Сортировка записей...", BghInViewContextBuilder.FromBackgroundCommand((bgHadler, out result, parameters) =>
            {
                tableName = BaseDictionaryPresenter.PrepareSortingFiltering(e, SimpleModel.TablePreviewOutcome);
                result = null;
                return true;
            }).OnCompleted((s1, e1) =>
                BaseDictionaryPresenter.SortingFilteringPrepared(View, e1, e, tableName)).OnFailed((s2, e2) =>
                Tasks.Tasks.SaveAndShowSvodError("Ошибка при сортировке записей", e2))
                    .FailMessageResolver(error => "Ошибка при сортировке записей"),
                new ViewContext.OverrideProperties
                {
                    HostContainerStyle =
                        new HostContainerStyle {ButtonsVisible = false}
                });
        }

        /// <summary>
        /// Background-command form of marking. It reads table name, checked column, ids, mode,
        /// active row value and sort flag from argument indexes 1 to 6, in that order, and leaves
        /// index 0 unread. It yields no result and always reports success.
        /// </summary>
        public bool MarkDataTable(IBackgroundHandler bghandler, out object result, object[] arguments)
        {
            var tableName = (string)arguments[1];
            var checkedColumn = (string)arguments[2];
            var selectedIds = (int[])arguments[3];
            CheckingMode mode = (CheckingMode)arguments[4];
            var activeRowCheckedValue = (int)arguments[5];
            var isSorted = (bool)arguments[6];
            MarkDataTable(tableName, checkedColumn, selectedIds, mode, activeRowCheckedValue, isSorted);
            result = null;
            return true;
        }

        /// <summary>
        /// Marks rows in the preview outcome only when both the named table and its check column
        /// exist; otherwise the call does nothing and no error is raised.
        /// </summary>
        public void MarkDataTable(string tableName, string checkedColumn, int[] selectedIds, CheckingMode mode, int activeRowCheckedValue, bool isSorted)
        {
            if (SimpleModel.TablePreviewOutcome.Data.Tables.Contains(tableName) && SimpleModel.TablePreviewOutcome.Data.Tables[tableName].Columns.Contains(checkedColumn))
            {
                SimpleModel.TablePreviewOutcome.Mark(tableName, checkedColumn, selectedIds, mode, activeRowCheckedValue, isSorted);
            }
        }

        /// <summary>
        /// Completion is handled by the shared dictionary logic, which receives this presenter's
        /// view.
        /// </summary>
        public void MarkDataTableCompleted(object sender, CompleteState completestate)
        {
            BaseDictionaryPresenter.MarkDataTableCompleted(View, sender, completestate);
        }
        #endregion
    }
}
