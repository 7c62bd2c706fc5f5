/*
 * Connects the report table-structure view to its model. Each view event is subscribed to a
 * handler, and most handlers forward straight to SimpleModel. Sidewall, group, dictionary loading
 * and preview work runs through BeginBackgroundCommand, and the view hears back in OnCompleted
 * callbacks. Dictionary choices take two steps: GetSelectablePresenterKey maps a RelationID to the
 * presenter that offers the choices, and OnValuesSelected applies the chosen rows for that same
 * RelationID. They go to the model, to DataTables carried in the selection context, or to the
 * parent ReportStructPresenter, and every case then passes the result on to View.Selected.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Generator;
using Allabex.Svod.DomainObjects.MetaData;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Generator;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Report;
using Allabex.Svod.Views.UI.Report.SavedForm;

namespace Allabex.Svod.DomainPresenters.Presenters.Generator
{
    /// <summary>
    ///     Презентер структуры таблицы отчета.
    /// </summary>
    public class ReportTableStructPresenter : BaseSvodSimplePresenter<IReportTableStructView, ReportTableStructModel>
    {
        /// <summary>
        /// Looked up again on every read. It searches loaded models for a ReportStructModel whose
        /// identifier Link equals this model's FormLink, casting each candidate key's OutcomeID to
        /// ReportStructIdentifier, then resolves the presenter registered under the matching key.
        /// </summary>
        private ReportStructPresenter ReportPresenter
        {
            get
            {
                ModelKey modelKey = SimpleModelProvider.FindModelKey<ReportStructModel>(
                    key => ((ReportStructIdentifier)key.OutcomeID).Link == SimpleModel.Identifier.FormLink);
                // No matching model means no parent report presenter, so the property yields null.
                if (modelKey == null)
                {
                    return null;
                }

                return this.ResolveSimplePresenter<ReportStructPresenter>(modelKey.OutcomeID);
            }
        }

        /// <summary>
        /// Base subscriptions come first. Every handler added here has a matching removal in
        /// UnsubscribeFromViewEvents.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.UniDictRequest += new ViewEventHandler<IReportTableStructView, UniDictRequestEventArgs>(view_UniDictRequest);
            View.OpenUniDict += new ViewEventHandler<IReportTableStructView, OpenUniDictDictionaryEventArgs>(view_OpenUniDict);
            View.ClearSidewall += new ViewEventHandler<IReportTableStructView, ViewEventArgs>(view_ClearSidewall);
            View.ClearGroup += new ViewEventHandler<IReportTableStructView, ViewEventArgs>(view_ClearGroup);
            View.SetSidewall += new ViewEventHandler<IReportTableStructView, SetTableSidewallEventArgs>(view_SetSidewall);
            View.SetGroup += new ViewEventHandler<IReportTableStructView, SetTableGroupEventArgs>(view_SetGroup);
            View.EnableSaveButton += new ViewEventHandler<IReportTableStructView, ViewEventArgs>(view_ActivateSaveButton);
            View.AddTableColumn += new ViewEventHandler<IReportTableStructView, AddTableColumnEventArgs>(view_AddTableColumn);
            View.ColumnUp += new ViewEventHandler<IReportTableStructView, TableColumnMoveEventArgs>(view_ColumnUp);
            View.ColumnDown += new ViewEventHandler<IReportTableStructView, TableColumnMoveEventArgs>(view_ColumnDown);
            View.AddGroup += new ViewEventHandler<IReportTableStructView, ViewEventArgs>(view_AddGroup);
            View.SplitColumn += new ViewEventHandler<IReportTableStructView, SplitTableColumnsEventArgs>(view_SplitColumn);
            View.SwitchToSingleCode += new ViewEventHandler<IReportTableStructView, ViewEventArgs>(view_SwitchToSingleCode);
            View.SwitchToCompositeCode += new ViewEventHandler<IReportTableStructView, ViewEventArgs>(view_SwitchToCompositeCode);
            View.TryCreatePreview += new ViewEventHandler<IReportTableStructView, ViewEventArgs>(View_TryCreatePreview);
        }

        /// <summary>
        /// Removes the same fifteen handlers before the base class unsubscribes, the reverse of the
        /// order used in SubscribeToViewEvents.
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
            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// Chooses the selection presenter for a relation. The four dictionary relations pass their
        /// own id, and ATTRIBUTES_COLUMN reuses the DICTIONARY_ATTRIBUTE list. GROUP_COLUMN,
        /// UNIDICT_COLUMN_SELECT and COL all share UNIDICT_COLUMN_SELECT. UNIDICT_ITEM and any
        /// unknown id fall back to the tree presenter, which is built from its type alone.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewEventArgs)
        {
            switch (selectingViewEventArgs.RelationID)
            {
                case "REPORT_AUTOFILL_GROUPS":
                case "DICTIONARY_BUDG":
                case "DICTIONARY_BUDG_TYPE":
                case "DICTIONARY_ATTRIBUTE":
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), selectingViewEventArgs.RelationID);
                case "ATTRIBUTES_COLUMN":
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), "DICTIONARY_ATTRIBUTE");
                case "UNIDICT_ITEM":
                    return new SelectablePresenterKey(typeof(UniDictTreePresenter));
                case "GROUP_COLUMN":
                case "UNIDICT_COLUMN_SELECT":
                case "COL":
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), "UNIDICT_COLUMN_SELECT");
                case "UNIDICT_SELECT":
                    return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter), "UNIDICT_SELECT");
                default:
                    return new SelectablePresenterKey(typeof(UniDictTreePresenter));
            }
        }

        /// <summary>
        /// Applies the chosen rows according to the RelationID that opened the selection. The shape
        /// of modifyingContext.Current differs per case, so each case casts it to what that
        /// relation carries. Ids with no case here, such as UNIDICT_ITEM, change nothing but still
        /// reach View.Selected.
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                case "REPORT_AUTOFILL_GROUPS":
                    // Each selected row goes to the model one at a time, so an empty selection
                    // leaves the autofill groups as they were.
                    foreach (SerializableDictionary<string> item in selectedValues)
                    {
                        SimpleModel.ModifyAutoFillGroup(item);
                    }
                    break;

                case "DICTIONARY_ATTRIBUTE":
                    // Here Current is the attribute DataTable itself, and no extra column values
                    // are passed, unlike in the ATTRIBUTES_COLUMN case.
                    DataTable attributeTable = (DataTable)modifyingContext.Current;
                    ReportPresenter.SelectedAttribute(attributeTable, selectedValues, SimpleModel, null);
                    break;

                case "DICTIONARY_BUDG":
                    // Current is a two-item list: the budget DataTable first, then the column link
                    // as a boxed int. The unboxing cast throws if the link was boxed as any other
                    // numeric type.
                    List<object> budgetContext = (List<object>)modifyingContext.Current;
                    DataTable budgetTable = (DataTable)budgetContext[0];
                    int budgetColumnLink = (int)budgetContext[1];
                    foreach (SerializableDictionary<string> item in selectedValues)
                    {
                        // Each selected budget becomes a new row with a temporary link from
                        // GetFakeLink, TYPE 1 and LINK_BUDGET_TYPE left null. The budget-type case
                        // below mirrors this with the two link fields swapped and TYPE 0.
                        DataRow row = budgetTable.NewRow();
                        row["LINK_COL_BUDGET"] = SvodConstants.GetFakeLink();
                        row["LINK_COL"] = budgetColumnLink;
                        row["LINK_BUDGET"] = Convert.ToInt32(item["LINK_BUDGET"]);
                        row["LINK_BUDGET_TYPE"] = DBNull.Value;
                        row["TYPE"] = 1;
                        row["CODE"] = item["CODE"];
                        row["NAME"] = item["NAME"];
                        budgetTable.Rows.Add(row);
                    }
                    break;

                case "DICTIONARY_BUDG_TYPE":
                    List<object> budgetTypeContext = (List<object>)modifyingContext.Current;
                    DataTable budgetTypeTable = (DataTable)budgetTypeContext[0];
                    int budgetTypeColumnLink = (int)budgetTypeContext[1];
                    foreach (SerializableDictionary<string> item in selectedValues)
                    {
                        // Same row layout as the budget case, but LINK_BUDGET stays null and the
                        // type link comes from the selected row.
                        DataRow row = budgetTypeTable.NewRow();
                        row["LINK_COL_BUDGET"] = SvodConstants.GetFakeLink();
                        row["LINK_COL"] = budgetTypeColumnLink;
                        row["LINK_BUDGET"] = DBNull.Value;
                        row["LINK_BUDGET_TYPE"] = Convert.ToInt32(item["LINK_BUDGET_TYPE"]);
                        row["TYPE"] = 0;
                        row["CODE"] = item["CODE"];
                        row["NAME"] = item["NAME"];
                        budgetTypeTable.Rows.Add(row);
                    }
                    break;

                case "ATTRIBUTES_COLUMN":
                    // Same two-item context as the budget cases. The column link reaches
                    // SelectedAttribute as an extra LINK_COL entry.
                    List<object> attributesContext = (List<object>)modifyingContext.Current;
                    DataTable attributesTable = (DataTable)attributesContext[0];
                    int attributesColumnLink = (int)attributesContext[1];
                    ReportPresenter.SelectedAttribute(attributesTable, selectedValues, SimpleModel,
                        new Dictionary<string, object> { { "LINK_COL", attributesColumnLink } });
                    break;

                case "UNIDICT_COLUMN_SELECT":
                    // Current is the column being edited, and only the first selected row is read.
                    ColumnDescription column = (ColumnDescription)modifyingContext.Current;
                    SerializableDictionary<string> columnItem = selectedValues[0];
                    column.DictionLink = Convert.ToInt32(columnItem["LINK_DICTION"]);
                    // The dictionary column order is written to the sidewall or the brick field
                    // depending on IsSidewall; the other field is left untouched.
                    if (column.IsSidewall)
                    {
                        column.DictionColOrderSidewall = Convert.ToByte(columnItem["DICTION_COL_ORDER"]);
                    }
                    else
                    {
                        column.DictionColOrderBrick = Convert.ToByte(columnItem["DICTION_COL_ORDER"]);
                    }

                    if (column.Type)
                    {
                        column.Length = Convert.ToInt32(columnItem["LENGTH"]);
                    }

                    // Marks the column as changed and clears DictionRelation. DictionCheck
                    // defaults to true only when it has never been set, so an explicit false
                    // survives a new selection.
                    column.DictionRelation = false;
                    column.HasChanges = true;
                    if (!column.DictionCheck.HasValue)
                    {
                        column.DictionCheck = true;
                    }

                    // An existing name is kept, and the trimmed dictionary column name fills only
                    // an empty or null one.
                    if (string.IsNullOrEmpty(column.Name))
                    {
                        column.Name = columnItem["COLUMN_NAME"].ToString().Trim();
                    }
                    break;

                case "COL":
                    // Only the first selected row is used; both its LINK_DICTION and the whole row
                    // go to AddSidewallColumn.
                    SerializableDictionary<string> sidewallItem = selectedValues[0];
                    int dictionLink = Convert.ToInt32(sidewallItem["LINK_DICTION"]);
                    SimpleModel.AddSidewallColumn(dictionLink, sidewallItem);
                    break;

                case "UNIDICT_SELECT":
                    // Handled by the parent report presenter, with Current passed through without
                    // a cast.
                    ReportPresenter.SelectedUniDict(modifyingContext.Current, selectedValues);
                    break;

                case "GROUP_COLUMN":
                    // The group column is added only when GetGroupColumns, called with false,
                    // already finds at least one group column. Otherwise the selection changes
                    // nothing here.
                    List<ColumnDescription> groupColumns = ReportTableStructModel.GetGroupColumns(SimpleModel.TableDescription, SimpleModel.Columns, false);
                    if (groupColumns.Count > 0)
                    {
                        SimpleModel.AddGroupColumn(selectedValues[0]);
                    }
                    break;
            }

            // Runs after every case, including unlisted ids, and passes the model along with the
            // selection.
            View.Selected(sender, selectedValues, modifyingContext, SimpleModel);
        }

        /// <summary>
        /// Fills args.UniDict for the view. A cached, non-null entry in SimpleModel.Dictions is
        /// used first. On a worker thread the dictionary loads directly with no progress handler;
        /// otherwise it loads inside a background command that writes args from within the lambda.
        /// </summary>
        private void view_UniDictRequest(IReportTableStructView sender, UniDictRequestEventArgs args)
        {
            int dictionLink = args.DictionLink;
            if (SimpleModel.Dictions.ContainsKey(dictionLink))
            {
                args.UniDict = SimpleModel.Dictions[dictionLink];
                // A key that is present but holds null falls through, and the dictionary is loaded
                // again.
                if (args.UniDict != null)
                {
                    return;
                }
            }

            if (IsInThread)
            {
                args.UniDict = SimpleModel.LoadDictionary(null, DataSource, dictionLink);
                return;
            }

            BeginBackgroundCommand("Загрузка справочника...",
                new BackgroundHandlerInViewContextBuilder(
                    (IBackgroundHandler bgHandler, out object commandResult, object[] args2) =>
                    {
                        commandResult = null;
                        args.UniDict = SimpleModel.LoadDictionary(bgHandler, DataSource, dictionLink);
                        // A null result becomes an exception, so OnFailed shows and logs the
                        // message.
                        if (args.UniDict == null)
                        {
                            throw new Exception("Ошибка при получении справочника боковика...");
                        }
                        return true;
                    }, new object[0]).OnFailed((s, e) => ErrorHelper.ShowAndLogError(e.Message, e)));
        }

        private void view_OpenUniDict(IReportTableStructView sender, OpenUniDictDictionaryEventArgs args)
        {
            // Opens the dictionary by its link through the tree presenter's static helper; no
            // model state changes.
            int dictLink = args.DictionLink;
            UniDictTreePresenter.OpenDictionary(DataSource, dictLink);
        }

        private void view_ClearSidewall(IReportTableStructView sender, ViewEventArgs args)
        {
            SimpleModel.ClearSidewall();
        }

        private void view_ClearGroup(IReportTableStructView sender, ViewEventArgs args)
        {
            SimpleModel.ClearGroup();
        }

        private void view_SetSidewall(IReportTableStructView sender, SetTableSidewallEventArgs args)
        {
            // The link and the TableDescription are read before the command starts and captured by
            // the lambda. The check for an existing sidewall happens inside the command.
            int dictionLink = args.SidewallDictionLink;
            var tableDescription = SimpleModel.TableDescription;

            BeginBackgroundCommand("Обновление структуры отчета...",
                new BackgroundHandlerInViewContextBuilder(
                    (IBackgroundHandler bgHandler, out object commandResult, object[] args2) =>
                    {
                        commandResult = null;
                        // With a sidewall already set, ChangeSidewall moves from the old link to
                        // the new one. With none, the model is cleared and the new sidewall is set
                        // from scratch. AfterSetSidewall runs only when the command succeeds.
                        if (tableDescription.SidewallDictionLink.HasValue)
                        {
                            SimpleModel.ChangeSidewall(bgHandler, tableDescription.SidewallDictionLink.Value, dictionLink);
                        }
                        else
                        {
                            SimpleModel.ClearSidewall();
                            SimpleModel.SetSidewall(bgHandler, dictionLink);
                        }
                        return true;
                    }, new object[0])
                    .OnCompleted((s, e) => sender.AfterSetSidewall())
                    .OnFailed((s, e) => ErrorHelper.ShowAndLogError(e.Message, e)));
        }

        private void view_SetGroup(IReportTableStructView sender, SetTableGroupEventArgs args)
        {
            int dictionLink = args.GroupDictionLink;

            // Replacing a group always clears before setting. Unlike the sidewall path there is no
            // change branch, and SetGroup gets no background handler.
            BeginBackgroundCommand("Обновление структуры отчета...",
                new BackgroundHandlerInViewContextBuilder(
                    (IBackgroundHandler bgHandler, out object commandResult, object[] args2) =>
                    {
                        commandResult = null;
                        SimpleModel.ClearGroup();
                        SimpleModel.SetGroup(dictionLink);
                        return true;
                    }, new object[0])
                    .OnCompleted((s, e) => sender.AfterSetGroup())
                    .OnFailed((s, e) => ErrorHelper.ShowAndLogError(e.Message, e)));
        }

        private void view_ActivateSaveButton(IReportTableStructView sender, ViewEventArgs args)
        {
            // Forwards the request to the parent report form's view, when that view exists, so its
            // save button is enabled.
            ReportStructPresenter reportPresenter = ReportPresenter;
            IReportStructView reportView = reportPresenter.View;
            if (reportView != null)
            {
                reportView.ActivateSaveButton();
            }
        }

        private void view_AddTableColumn(IReportTableStructView sender, AddTableColumnEventArgs args)
        {
            // The column edits below call the model directly, without a background command.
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

        private void view_AddGroup(IReportTableStructView sender, ViewEventArgs args)
        {
            SimpleModel.AddGroup();
        }

        private void view_SplitColumn(IReportTableStructView sender, SplitTableColumnsEventArgs args)
        {
            SimpleModel.SplitCodeColumn(args.SplitResult);
        }

        private void view_SwitchToSingleCode(IReportTableStructView sender, ViewEventArgs args)
        {
            // Both code-mode switches pass no background handler and run directly against
            // DataSource.
            SimpleModel.SwitchToSingleCode(null, DataSource);
        }

        private void view_SwitchToCompositeCode(IReportTableStructView sender, ViewEventArgs args)
        {
            SimpleModel.SwitchToCompositeCode(null, DataSource);
        }

        private void View_TryCreatePreview(IReportTableStructView sender, ViewEventArgs args)
        {
            // A preview needs a sidewall dictionary. Without one the event is ignored and the view
            // gets no AfterCreatePreview call.
            if (!SimpleModel.TableDescription.SidewallDictionLink.HasValue)
            {
                return;
            }

            // Declared outside the lambda, so the command writes the built DataSet and OnCompleted
            // reads the same captured variable.
            DataSet sidewallDs = null;

            // This is the only command in the presenter that forwards progress to OnProgress.
            BeginBackgroundCommand("Обновление структуры отчета...",
                new BackgroundHandlerInViewContextBuilder(
                    (IBackgroundHandler bgHandler, out object commandResult, object[] args2) =>
                    {
                        commandResult = null;
                        sidewallDs = SimpleModel.CreateSidewallTable(bgHandler);
                        return true;
                    }, new object[0])
                    .OnCompleted((s, e) => sender.AfterCreatePreview(sidewallDs))
                    .OnFailed((s, e) => ErrorHelper.ShowAndLogError(e.Message, e))
                    .OnProgress(OnProgress));
        }
    }
}
