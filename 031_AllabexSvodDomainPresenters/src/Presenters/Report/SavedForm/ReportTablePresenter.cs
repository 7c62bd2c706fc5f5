/*
 * Drives a saved-form report table screen by turning table view events into calls on
 * ReportTableModel, and most of those calls run as background commands. Slow work such as loading
 * the sidewall, groups and dictionaries, printing, bulk arithmetic, pasting, deleting rows and
 * saving rights runs inside BeginBackgroundCommand. The completion and failure callbacks then send
 * the result back to the view. Dictionary picks go out through OnValuesSelecting and come back in
 * OnValuesSelected. There the row context packed into the selection's Current array is unpacked
 * and written into the edit table. Edit state and group-operation markers are kept in step with
 * the parent report presenter, which is found through the model key of the saved form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.DomainObjects;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Storage;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.DomainObjects.MetaData.SavedForm;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Options;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainObjects.Outcomes;
using Allabex.Svod.DomainObjects.SelectContexts;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.RRO;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.Options;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Structures.ReportStruct;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Allabex.Svod.Views.ViewStates;
using CoreUtils = Allabex.Core.Utils.Utils;
using SvodTasks = Allabex.Svod.DomainModels.Tasks.Tasks;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm
{
  /// <summary>
  /// Presenter for one table of a saved report form. Its model holds the editable DataTable
  /// (ReportEditTable), the column descriptions and a link back to the owning ReportModel. It also
  /// implements IBaseDictionaryPresenter so dictionary selection can be started on it from outside.
  /// </summary>
  public class ReportTablePresenter : BaseSvodSimplePresenter<IReportTableView, ReportTableModel>, IBaseDictionaryPresenter
  {
    /// <summary>
    /// The base subscription runs first, then every table-specific handler is attached.
    /// UnsubscribeFromViewEvents detaches the same set in reverse order relative to the base call,
    /// so a handler added here must also be removed there or the view keeps the presenter alive.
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
      View.LoadKS2 += View_LoadKS2;
      View.LoadColumnRights += View_LoadColumnRights;
      View.SaveColumnRights += View_SaveColumnRights;
      View.SaveRandRights += View_SaveRandRights;
      View.SharedOptionChanged += View_SharedOptionChanged;
      View.CleanReportTableColumn += View_CleanReportTableColumn;
      View.PrepareSelectCell += View_PrepareSelectCell;
      View.ModifyReportTableCell += View_ModifyReportTableCell;
      View.LoadReportTableInfo += View_LoadReportTableInfo;
      View.ReportTableGroupOperation += View_ReportTableGroupOperation;
    }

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
      View.LoadKS2 -= View_LoadKS2;
      View.DeleteReportRows -= View_DeleteRows;
      View.LoadColumnRights -= View_LoadColumnRights;
      View.SaveColumnRights -= View_SaveColumnRights;
      View.SaveRandRights -= View_SaveRandRights;
      View.SharedOptionChanged -= View_SharedOptionChanged;
      View.CleanReportTableColumn -= View_CleanReportTableColumn;
      View.PrepareSelectCell -= View_PrepareSelectCell;
      View.ModifyReportTableCell -= View_ModifyReportTableCell;
      View.LoadReportTableInfo -= View_LoadReportTableInfo;
      View.ReportTableGroupOperation -= View_ReportTableGroupOperation;
      base.UnsubscribeFromViewEvents();
    }

    /// <summary>
    /// Maps the relation ID of a selection request to the presenter type that should serve it, plus
    /// an optional outcome identifier and frame. Unknown IDs return null. Several cases build a
    /// modal FrameContext with a caption, and others pass model state such as the Excel context or
    /// the column list on to the child presenter.
    /// </summary>
    public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
    {
      string relationID = selectingViewArgs.RelationID;
      switch (relationID)
      {
        case "DICTIONARY_RRO_FED_NPA":
        case "DICTIONARY_RRO_SUB_NPA":
        case "DICTIONARY_RRO_MO_NPA":
        case "DICTIONARY_RRO_NPA_ZATO":
          // The four RRO dictionary codes share one list presenter. The relation ID passed along
          // tells it which dictionary to show.
          return new SelectablePresenterKey(typeof (DictionaryRROListPresenter), selectingViewArgs.RelationID);
        case "DICTIONARY_NPA_FORM_6_7":
          return new SelectablePresenterKey(typeof (DictionaryNPAForm_6_7_Presenter), selectingViewArgs.RelationID);
        case "HTML_REPORT_SELECT_TEMPLATE":
        {
          FrameContext viewContext = new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Modal);
          FrameInfo frameInfo = new FrameInfo();
          frameInfo.Text = "Выберите шаблон";
          viewContext.FrameInfo = frameInfo;
          return new SelectablePresenterKey(typeof (BaseDictionaryPresenter), selectingViewArgs.RelationID, selectingViewArgs.OutcomeIdentifier, (ViewContext) viewContext);
        }
        case "SELECT_COLUMN_GROUPS":
          // Opens the print options presenter in the report-table-group mode and hands it this
          // table's description. The chosen groups come back through the SELECT_COLUMN_GROUPS
          // branch of OnValuesSelected.
          return new SelectablePresenterKey(typeof (PrintOptionsPresenter), "SELECT_COLUMN_GROUPS", (IOutcomeIdentifier) new PrintOptionsIdentifier()
          {
            Mode = PrintOptionsMode.ReportTableGroup,
            ReportTableDescription = SimpleModel.TableDescription
          }, (ViewContext) null);
        case "SMETA_DETALIZE":
        {
          FrameContext viewContext = new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Modal);
          FrameInfo frameInfo = new FrameInfo();
          frameInfo.Text = "Детализация";
          viewContext.FrameInfo = frameInfo;
          return new SelectablePresenterKey(typeof (DetalizeReportCellBySmetaPresenter), selectingViewArgs.RelationID, selectingViewArgs.OutcomeIdentifier, (ViewContext) viewContext);
        }
        case "SIDEWALL_GROUP":
          return new SelectablePresenterKey(typeof (UniDictItemSelectPresenter));
        // For a cell pick, Current is the three-element array built in View_PrepareSelectCell, so
        // index 1 is the column key. A universal dictionary column always wins over a system
        // dictionary column. If a column is neither, no presenter is returned.
        case "UNIDICT_SELECT":
        {
          string key = (string) ((object[]) selectingViewArgs.Current)[1];
          ColumnDescription columnDescription = ReportTableModel.GetColumnDescription(SimpleModel, key);
          if (columnDescription.IsSelectableFromUniDict)
            return new SelectablePresenterKey(typeof (UniDictItemSelectPresenter));
          if (columnDescription.IsSelectableFromSystemDiction)
          {
            // System dictionary codes are compared ignoring case. The same four RRO codes and the
            // NPA form code are routed as in the outer switch. Any other system code falls to
            // BaseDictionaryPresenter.GetDictPresenter with an empty identifier in a modal frame.
            if (string.Equals("DICTIONARY_RRO_FED_NPA", columnDescription.SystemDictionCode, StringComparison.InvariantCultureIgnoreCase))
              return new SelectablePresenterKey(typeof (DictionaryRROListPresenter), "DICTIONARY_RRO_FED_NPA");
            if (string.Equals("DICTIONARY_RRO_SUB_NPA", columnDescription.SystemDictionCode, StringComparison.InvariantCultureIgnoreCase))
              return new SelectablePresenterKey(typeof (DictionaryRROListPresenter), "DICTIONARY_RRO_SUB_NPA");
            if (string.Equals("DICTIONARY_RRO_MO_NPA", columnDescription.SystemDictionCode, StringComparison.InvariantCultureIgnoreCase))
              return new SelectablePresenterKey(typeof (DictionaryRROListPresenter), "DICTIONARY_RRO_MO_NPA");
            if (string.Equals("DICTIONARY_RRO_NPA_ZATO", columnDescription.SystemDictionCode, StringComparison.InvariantCultureIgnoreCase))
              return new SelectablePresenterKey(typeof (DictionaryRROListPresenter), "DICTIONARY_RRO_NPA_ZATO");
            if (string.Equals("DICTIONARY_NPA_FORM_6_7", columnDescription.SystemDictionCode, StringComparison.InvariantCultureIgnoreCase))
              return new SelectablePresenterKey(typeof (DictionaryNPAForm_6_7_Presenter), "DICTIONARY_NPA_FORM_6_7");
            return new SelectablePresenterKey(BaseDictionaryPresenter.GetDictPresenter(columnDescription.SystemDictionCode), columnDescription.SystemDictionCode, (IOutcomeIdentifier) new BaseDictionaryIdentifier(), (ViewContext) new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Modal));
          }
          return (SelectablePresenterKey) null;
        }
        case "SPREADSHEET":
          // The spreadsheet is opened read-only over the model's stored ExcelContext. Its result
          // starts the SPREADSHEET, ASSIGN_COLUMNS and paste chain in OnValuesSelected.
          return new SelectablePresenterKey(typeof (SpreadsheetPresenter), "SPREADSHEET", (IOutcomeIdentifier) new SpreadsheetIdentifier()
          {
            ExcelContext = SimpleModel.ExcelContext,
            ReadOnly = true
          }, (ViewContext) new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Modal));
        case "ASSIGN_COLUMNS":
          // The column assignment step gets the current Excel context and, under the COLUMNS key,
          // the table's column descriptions, so source columns can be matched to report columns.
          return new SelectablePresenterKey(typeof (AssignColumnsPresenter), "ASSIGN_COLUMNS", (IOutcomeIdentifier) new AssignColumnsIdentifier()
          {
            ExcelContext = SimpleModel.ExcelContext,
            AdditionalParams = new SerializableDictionary<string, object>() { { "COLUMNS", (object) SimpleModel.Columns } }
          }, (ViewContext) new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Modal));
        case "REPORT_TABLE":
          // Used for nested sub-tables opened from a cell. The child presenter is the same type,
          // and its edits come back through the REPORT_TABLE branch of OnValuesSelected.
          return new SelectablePresenterKey(typeof (ReportTablePresenter));
        default:
          return (SelectablePresenterKey) null;
      }
    }

    /// <summary>
    /// Sets the active group from the view state before the base open runs, then checks the column
    /// structure and starts the ON_PREPARE_DATA pass that loads cell colours and the group tree.
    /// </summary>
    public override void OnOpened(IViewState viewState)
    {
      if (viewState is ReportTableViewState reportTableViewState)
      {
        // An explicit NewActiveGroup takes priority. Otherwise a target cell with a non-zero group
        // link replaces the active group only when it differs. For example, with active group 10,
        // a cell group link of 12 installs a new group with DictionRowLink 12, while 10 or 0
        // leaves the group as it is.
        if (reportTableViewState.NewActiveGroup != null)
          SimpleModel.ActiveGroup = reportTableViewState.NewActiveGroup;
        else if (reportTableViewState.ReportTableCell != null && reportTableViewState.ReportTableCell.DictionGroupLink.HasValue && reportTableViewState.ReportTableCell.DictionGroupLink.Value != 0 && (SimpleModel.ActiveGroup == null || reportTableViewState.ReportTableCell.DictionGroupLink.Value != SimpleModel.ActiveGroup.DictionRowLink))
        {
          ReportTableGroup reportTableGroup = new ReportTableGroup();
          reportTableGroup.DictionRowLink = reportTableViewState.ReportTableCell.DictionGroupLink.Value;
          SimpleModel.ActiveGroup = reportTableGroup;
        }
      }
      base.OnOpened(viewState);
      // Any column carrying at least one error field triggers a warning and closes the view. The
      // prepare call below still runs, but View_ReportTableGroupOperation returns at once when the
      // view context is already disposed.
      if (SimpleModel.Columns.Where<ColumnDescription>((Func<ColumnDescription, bool>) (c =>
      {
        if (c.ErrorFields != null)
          return c.ErrorFields.Count > 0;
        return false;
      })).ToList<ColumnDescription>().Count > 0)
      {
        ChooseBox.Show("Обнаружены ошибки в структуре таблицы (подробнее в конструкторе форм). Таблица отчета будет закрыта", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
        View.CloseView();
      }
      View_ReportTableGroupOperation(View, new ObjectGroupOperationEventArgs()
      {
        OperationCode = "ON_PREPARE_DATA"
      });
    }

    /// <summary>
    /// A reload replaces the model data, so the ON_PREPARE_DATA pass is repeated to reload cell
    /// colours and the group filter for the new data.
    /// </summary>
    public override void OnReloaded(object sender, ReloadCompleteEventArgs args)
    {
      base.OnReloaded(sender, args);
      View_ReportTableGroupOperation(View, new ObjectGroupOperationEventArgs()
      {
        OperationCode = "ON_PREPARE_DATA"
      });
    }

    public override void OnClosed()
    {
      // Model resources are released before the base close runs, while the model is still
      // reachable through SimpleModel.
      SimpleModel.ClearResources();
      base.OnClosed();
    }

    /// <summary>
    /// Handles the result of every selection this presenter started. The first switch covers
    /// relation IDs that act on the whole table or chain to another dialog. The row is then located
    /// from modifyingContext.Current, and the second switch writes the chosen dictionary item into
    /// that row. View.Select is always called at the end, even when no row was found.
    /// </summary>
    public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
    {
      DataRow dataRow = (DataRow) null;
      switch (modifyingContext.RelationID)
      {
        case "SIDEWALL_GROUP":
          // The first selected item becomes the default sidewall group, and execution then goes on
          // to the row lookup and View.Select below.
          SimpleModel.SetDefaultGroup(selectedValues[0]);
          break;
        case "HTML_REPORT_SELECT_TEMPLATE":
          // The template name goes into OBJECT_CODES and its file link into ObjectLinks. The
          // LOAD_HTML_TEMPLATE operation reads exactly one code, so only the first selected item
          // is passed. The early return skips View.Select.
          List<string> objectCodes = new List<string>() { selectedValues[0]["NAME"].ToString() };
          SerializableDictionary<string> dictionary = new SerializableDictionary<string>();
          dictionary.Add("OBJECT_CODES", (object) objectCodes);
          View_ReportTableGroupOperation(View, new ObjectGroupOperationEventArgs()
          {
            OperationCode = "LOAD_HTML_TEMPLATE",
            ObjectLinks = new List<int>() { Convert.ToInt32(selectedValues[0]["LINK_FILE"]) },
            Additional = dictionary
          });
          return;
        case "SELECT_COLUMN_GROUPS":
          // The sender is the print options presenter opened for SELECT_COLUMN_GROUPS, and its
          // options table is handed straight back to the view without touching the model.
          PrintOptionsModel simpleModel1 = ((PrintOptionsPresenter) sender).SimpleModel;
          ObjectGroupOperationEventArgs eventArgs = new ObjectGroupOperationEventArgs();
          eventArgs.OperationCode = "SELECT_COLUMN_GROUPS";
          eventArgs.SetAdditional("OPTIONS_TABLE", (object) simpleModel1.OptionsTable);
          View.AfterReportTableGroupOperation(eventArgs);
          return;
        case "SPREADSHEET":
          // The Excel context edited in the spreadsheet is stored, and the column-assignment
          // dialog is opened at once. So a spreadsheet pick always leads on to ASSIGN_COLUMNS,
          // whose result triggers the actual paste.
          SimpleModel.ExcelContext = DictionaryHelper.GetValueOrDefault<ExcelContext>((IDictionary<string, object>) selectedValues[0], "EXCEL_CONTEXT", (ExcelContext) null);
          SimpleModel.Store();
          OnValuesSelecting((SelectingViewEventBaseArgs) new SelectingViewEventArgs.Builder("ASSIGN_COLUMNS", (object) null).Build());
          break;
        case "ASSIGN_COLUMNS":
          SimpleModel.ExcelContext = DictionaryHelper.GetValueOrDefault<ExcelContext>((IDictionary<string, object>) selectedValues[0], "EXCEL_CONTEXT", (ExcelContext) null);
          SimpleModel.Store();
          // By this point both the spreadsheet and the column assignment have updated the stored
          // ExcelContext, so the paste reads the final mapping.
          TryPasteFromExcel(SimpleModel.ExcelContext);
          break;
        case "REPORT_TABLE":
          // The sender is a nested sub-table presenter. Nothing is written back unless its edit
          // table has pending changes (GetChanges returns null when there are none).
          ReportTableModel simpleModel = ((ReportTablePresenter) sender).SimpleModel;
          if (simpleModel.ReportEditTable.GetChanges() != null)
          {
            // The sub-table's data is saved through the report's service model for that table
            // link. A cloned outcome and the child's edit table replace the service model's copies
            // before Store, so the child's live Outcome object is not the one stored.
            ReportTableModel serviceModel = (ReportTableModel) SimpleModel.ReportModel.GetServiceModel((IBackgroundHandler) null, simpleModel.OutcomeIdentifier.TableLink, false);
            serviceModel.Outcome = (RelationalOutcome) simpleModel.Outcome.Clone();
            serviceModel.ReportEditTable = simpleModel.ReportEditTable;
            serviceModel.Store();
            if (simpleModel.OutcomeIdentifier.FilterCell != null && simpleModel.OutcomeIdentifier.FilterCell.SavedRowLink.HasValue)
            {
              dataRow = SimpleModel.FindDataRow(simpleModel.OutcomeIdentifier.FilterCell.SavedRowLink.Value);
              // A negative DictionRowLink on the filter cell marks a parent row that has no
              // diction row yet. It inherits the sub-table's active group link, but only when that
              // link is positive.
              if (simpleModel.OutcomeIdentifier.FilterCell.DictionRowLink < 0 && simpleModel.ActiveGroup != null && simpleModel.ActiveGroup.DictionRowLink > 0)
                View_ModifyReportTableCell(View, new ModifyReportTableCellEventArgs()
                {
                  RowIndex = SimpleModel.ReportEditTable.Rows.IndexOf(dataRow),
                  ColumnKey = "LINK_DICTION_ROW",
                  Value = (object) simpleModel.ActiveGroup.DictionRowLink
                });
              // The parent cell shows how many sub-rows belong to it. For example, three sub-rows
              // write 3. With none, a column whose Type flag is set gets an empty string and any
              // other column gets 0.
              DataRow[] subRows = SimpleModel.GetSubRowsFromTable(SimpleModel.GetRecord(simpleModel.OutcomeIdentifier.FilterCell.SavedRowLink.Value, ""), simpleModel.OutcomeIdentifier.TableLink);
              View_ModifyReportTableCell(View, new ModifyReportTableCellEventArgs()
              {
                RowIndex = SimpleModel.ReportEditTable.Rows.IndexOf(dataRow),
                ColumnKey = simpleModel.OutcomeIdentifier.FilterCell.ColumnKey,
                Value = subRows != null && subRows.Length != 0 ? (object) subRows.Length : (simpleModel.OutcomeIdentifier.FilterCell.Column.Type ? (object) string.Empty : (object) 0)
              });
            }
          }
          break;
      }
      // Current is the array from View_PrepareSelectCell: [0] saved row link, [1] column key, [2]
      // row index. A saved row link is found by FindDataRow. Without one, the row index is used,
      // and an index at or past the row count leaves no row, so nothing is written.
      object[] objArray = modifyingContext.Current as object[];
      if (objArray != null)
      {
        if (!CoreUtils.IsNullOrDBNullOrEmpty(objArray[0]))
        {
          int num = (int) objArray[0];
          dataRow = SimpleModel.FindDataRow(num);
        }
        else
        {
          int index = Convert.ToInt32(objArray[2]);
          if (index < SimpleModel.ReportEditTable.Rows.Count)
            dataRow = SimpleModel.ReportEditTable.Rows[index];
        }
      }
      if (dataRow != null && selectedValues.Count > 0)
      {
        SerializableDictionary<string> serializableDictionary = selectedValues[0];
        string key;
        switch (modifyingContext.RelationID)
        {
          // For the FED, SUB and MO RRO pickers the selected CODE goes into the matching RRO
          // column, and UpdateRRORowData then fills the rest of the row from the picker's full
          // dictionary data. The ZATO and NPA form relations are not listed here, so they go to
          // the default branch.
          case "DICTIONARY_RRO_FED_NPA":
            DataTable rroFedNpaData = ((BaseDictionaryModel<BaseDictionaryIdentifier>) ((DictionaryRROListPresenter) sender).SimpleModel).Data;
            key = SimpleModel.RROFedNpaColumn.Key;
            SimpleModel.ModifyReportRow(dataRow, key, serializableDictionary["CODE"], (DataTable) null, (DataTable) null, (Dictionary<string, string>) null);
            SimpleModel.UpdateRRORowData("FED", key, rroFedNpaData, dataRow, true);
            break;
          case "DICTIONARY_RRO_SUB_NPA":
            DataTable rroSubNpaData = ((BaseDictionaryModel<BaseDictionaryIdentifier>) ((DictionaryRROListPresenter) sender).SimpleModel).Data;
            key = SimpleModel.RROSubNpaColumn.Key;
            SimpleModel.ModifyReportRow(dataRow, key, serializableDictionary["CODE"], (DataTable) null, (DataTable) null, (Dictionary<string, string>) null);
            SimpleModel.UpdateRRORowData("SUB", key, rroSubNpaData, dataRow, true);
            break;
          case "DICTIONARY_RRO_MO_NPA":
            DataTable rroMoNpaData = ((BaseDictionaryModel<BaseDictionaryIdentifier>) ((DictionaryRROListPresenter) sender).SimpleModel).Data;
            key = SimpleModel.RROMoNpaColumn.Key;
            SimpleModel.ModifyReportRow(dataRow, key, serializableDictionary["CODE"], (DataTable) null, (DataTable) null, (Dictionary<string, string>) null);
            SimpleModel.UpdateRRORowData("MO", key, rroMoNpaData, dataRow, true);
            break;
          default:
            // The default branch needs the column key at index 1 of Current. Without it, the
            // selection is only forwarded to the view.
            if (objArray == null || objArray.Length <= 1)
              break;
            key = (string) objArray[1];
            ColumnDescription columnDescription = ReportTableModel.GetColumnDescription(SimpleModel, key);
            // Universal dictionary picks refresh a per-dictionary cache keyed by DictionLink. It
            // holds base and delta time stamps plus, per column, the filter and visual schema
            // used. View_PrepareSelectCell reuses these entries to skip recomputing the filter in
            // the background.
            if (sender is UniDictItemSelectPresenter selectPresenter)
            {
              UniDictItemSelectModel simpleModel2 = selectPresenter.SimpleModel;
              SimpleModel.SaveGridFilter = new bool?(simpleModel2.SaveGridFilter);
              ReportTableModel.DictionCacheContext dictionCacheContext;
              if (SimpleModel.DictionsTimeStamps.ContainsKey(simpleModel2.OutcomeIdentifier.DictionLink))
              {
                dictionCacheContext = SimpleModel.DictionsTimeStamps[simpleModel2.OutcomeIdentifier.DictionLink];
                dictionCacheContext.TryAddBaseTimeStamp(simpleModel2.BaseTimeStamp);
                dictionCacheContext.TryAddDeltaTimeStamp(SimpleModel.ReportTask, simpleModel2.DeltaTimeStamp);
              }
              else
              {
                dictionCacheContext = new ReportTableModel.DictionCacheContext(simpleModel2.OutcomeIdentifier.DictionLink, simpleModel2.BaseTimeStamp, simpleModel2.DeltaTimeStamp, SimpleModel.ReportTask);
                SimpleModel.DictionsTimeStamps.Add(simpleModel2.OutcomeIdentifier.DictionLink, dictionCacheContext);
              }
              // A column's filter and schema are cached only when the column has no dictionary
              // filter values (null or zero items). Columns with their own dictionary filters
              // therefore always go through the background path in View_PrepareSelectCell. An
              // existing entry for the key is never overwritten.
              if (dictionCacheContext.Columns != null && !dictionCacheContext.Columns.ContainsKey(key) && (columnDescription.DictionFilterValue == null || columnDescription.DictionFilterValue.Items.Length == 0))
                dictionCacheContext.Columns.Add(key, new ReportTableModel.DictionCacheColumnContext()
                {
                  BaseFilter = simpleModel2.OutcomeIdentifier.BaseFilter,
                  VisualSchema = simpleModel2.OutcomeIdentifier.OverrideVisualSchema
                });
            }
            if (columnDescription != null)
            {
              // Sidewall columns rebuild the row from the dictionary item and re-initialise it in
              // the view. Group columns write the whole item into the row. Data columns fill their
              // own value from all selected items and then update related columns from the first
              // item.
              if (columnDescription.IsSidewall)
              {
                SimpleModel.ModifySidewallFromDictionary(dataRow, serializableDictionary, columnDescription, selectedValues);
                View.InitializeRow(dataRow);
              }
              else if (columnDescription.IsGroup)
                SimpleModel.ModifyReportRow(dataRow, columnDescription.Key, serializableDictionary, (DataTable) null, (DataTable) null, (Dictionary<string, string>) null);
              else if (columnDescription.IsData)
              {
                SimpleModel.FillDataColumn(dataRow, columnDescription, selectedValues);
                SimpleModel.FillRelatedColumns(dataRow, columnDescription, serializableDictionary);
              }
            }
            break;
        }
      }
      View.Select(sender, selectedValues, modifyingContext, (IOutcomeInfo) SimpleModel);
    }

    /// <summary>
    /// Finds the parent report presenter through the report model key of this table's saved form.
    /// It returns null when there is no key, and also when a key exists but no presenter is
    /// resolved, which is logged with the saved form link.
    /// </summary>
    private ReportPresenter GetReportPresenter()
    {
      ModelKey modelKey = ReportTableModel.GetReportModelKey(SimpleModel.OutcomeIdentifier.SavedFormLink);
      if (modelKey == null)
        return (ReportPresenter) null;
      ReportPresenter presenter = this.ResolveSimplePresenter<ReportPresenter>((IBasePresenter) this, modelKey.OutcomeID, (ViewContext) null);
      if (presenter == null)
        ErrorHelper.LogError(string.Format("Не найден презентер реквизитов отчета.\r\n                    Не найден презентер.\r\n                    Ключ в хранилище найден.\r\n                    LINK_SAVED_FORM = {0}", (object) SimpleModel.OutcomeIdentifier.SavedFormLink));
      return presenter;
    }

    /// <summary>
    /// Both helpers return null whenever GetReportPresenter does, so callers must handle a missing
    /// parent view.
    /// </summary>
    public IReportView GetReportView() => GetReportPresenter()?.View;

    private ViewContext GetReportViewContext() => GetReportPresenter()?.ViewContext;

    /// <summary>
    /// Looks the report model up directly in the model store under REPORT_FORM by saved form link,
    /// without going through the parent presenter.
    /// </summary>
    private ReportModel GetReportModel() => ModelSeeker.FindModel<ReportModel>((Predicate<ModelKey>) (key => ((ReportIdentifier) key.OutcomeID).SavedFormLink == SimpleModel.OutcomeIdentifier.SavedFormLink), "REPORT_FORM");

    /// <summary>
    /// Supplies the sidewall table the view asked for. In the DeclarationWeb application type it
    /// loads synchronously with no background handler. Otherwise the load is queued as a background
    /// command, and a null result is turned into an exception so the failure callback shows it.
    /// </summary>
    private void View_SidewallRequest(
      IReportTableView sender,
      SidewallRequestEventArgs args)
    {
      if (Allabex.Core.ApplicationContext.Current.ApplicationType == Allabex.Core.ApplicationType.DeclarationWeb)
      {
        args.Sidewall = SimpleModel.LoadSidewall((IBackgroundHandler) null, SidewallVisibleType.All);
      }
      else
      {
        // A thread is counted as running when either this presenter or the parent report presenter
        // is in one. In that case, HTML forms return with no sidewall set and other forms get
        // NotSupportedException instead of a nested background command.
        bool flag;
        if (!(flag = IsInThread))
        {
          ReportPresenter reportPresenter = GetReportPresenter();
          if (reportPresenter != null)
            flag = reportPresenter.IsInThread;
        }
        if (flag)
        {
          if (SimpleModel.IsHtmlForm)
            return;
          throw new NotSupportedException();
        }
        BeginBackgroundCommand("Получение боковика...", BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
        {
          result = (object) null;
          args.Sidewall = SimpleModel.LoadSidewall(bgHandler, SidewallVisibleType.All);
          if (args.Sidewall == null)
            throw new Exception("Ошибка при получении боковика...");
          return true;
        }), new object[0]).OnFailed((OnFailedCommand) ((sender2, e2) => SvodTasks.SaveAndShowSvodError(e2.Message, e2))));
      }
    }

    /// <summary>
    /// Same loading scheme as View_SidewallRequest, but for the group table. A null result becomes
    /// an exception in the background body so the error is shown.
    /// </summary>
    private void View_GroupRequest(
      IReportTableView sender,
      SidewallGroupTableRequestEventArgs args)
    {
      if (Allabex.Core.ApplicationContext.Current.ApplicationType == Allabex.Core.ApplicationType.DeclarationWeb)
      {
        args.SidewallGroupTable = SimpleModel.LoadGroups((IBackgroundHandler) null, SidewallVisibleType.All);
      }
      else
      {
        bool flag;
        if (!(flag = IsInThread))
        {
          ReportPresenter reportPresenter = GetReportPresenter();
          if (reportPresenter != null)
            flag = reportPresenter.IsInThread;
        }
        BeginBackgroundCommand("Получение групп...", BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
        {
          result = (object) null;
          args.SidewallGroupTable = SimpleModel.LoadGroups(bgHandler, SidewallVisibleType.All);
          if (args.SidewallGroupTable == null)
            throw new Exception("Ошибка при получении групп...");
          return true;
        }), new object[0]).OnFailed((OnFailedCommand) ((sender2, e2) => SvodTasks.SaveAndShowSvodError(e2.Message, e2))));
      }
    }

    /// <summary>
    /// Loads the universal dictionary the view asked for. When this presenter or the parent report
    /// is already in a thread, the load runs inline with a null handler so the caller gets the
    /// result before the method returns. Otherwise it is queued, and the args are filled only when
    /// the command finishes.
    /// </summary>
    private void View_UniDictRequest(
      IReportTableView sender,
      UniDictRequestEventArgs args)
    {
      bool flag;
      if (!(flag = IsInThread))
      {
        ReportPresenter reportPresenter = GetReportPresenter();
        if (reportPresenter != null)
          flag = reportPresenter.IsInThread;
      }
      if (flag)
      {
        args.UniDict = SimpleModel.LoadUniDict((IBackgroundHandler) null, args.DictionLink, args.UseDirty);
      }
      else
      {
        BeginBackgroundCommand("Загрузка справочника...", BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
        {
          result = (object) null;
          args.UniDict = SimpleModel.LoadUniDict(bgHandler, args.DictionLink, args.UseDirty);
          if (args.UniDict == null)
            throw new Exception("Ошибка при получении справочника...");
          return true;
        }), new object[0]).OnFailed((OnFailedCommand) ((sender2, e2) => SvodTasks.SaveAndShowSvodError(e2.Message, e2))));
      }
    }

    /// <summary>
    /// Opens the dictionary tree positioned on a specific row and history entry, using the row link
    /// open mode, in the presenter's data source without a frame context.
    /// </summary>
    private void View_OpenUniDict(IReportTableView sender, OpenUniDictEventArgs args)
    {
      int dictionLink = args.DictionLink;
      int? dictionRowLink = args.DictionRowLink;
      int? historyLink = args.DictionRowHistoryLink;
      UniDictItemIdentifier identifier = new UniDictItemIdentifier();
      identifier.Link = dictionLink;
      identifier.Mode = UniDictIdentifierOpenMode.ByDictionRowLink;
      UniDictItemViewState viewState = new UniDictItemViewState();
      viewState.DictionRowLink = dictionRowLink;
      viewState.DictionRowHistoryLink = historyLink;
      UniDictTreePresenter.OpenDictionary(DataSource, (FrameContext) null, identifier, viewState);
    }

    /// <summary>
    /// Starts analysis of the whole table. All the group, row and column arguments are left null,
    /// unlike the row and cell variants below.
    /// </summary>
    public void ViewReportAnalyze(IReportTableView sender, EventArgs args) => SavedFormTasks.AnalyzeReport(SimpleModel.ReportModel.SavedFormInfo, new bool?(false), SimpleModel.TableDescription, new int?(), (string) null, new int?(), (string) null, (ColumnDescription) null);

    private void View_RowAnalyze(IReportTableView sender, RowAnalyzeEventArgs args)
    {
      // A negative saved form link or diction row link means the report or the row has not been
      // saved yet. Analysis is refused with a warning in that case.
      if (args.SavedFormLink < 0 || args.DictionRowLink < 0)
        ChooseBox.Show("Сохраните отчет перед анализом строки!", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
      else
        SavedFormTasks.AnalyzeReport(SimpleModel.ReportModel.SavedFormInfo, new bool?(false), SimpleModel.TableDescription, args.GroupLink, args.GroupCode, new int?(args.DictionRowLink), args.RowCode, (ColumnDescription) null);
    }

    private void View_CellAnalyze(IReportTableView sender, CellAnalyzeEventArgs args)
    {
      if (args.SavedFormLink < 0 || args.DictionRowLink < 0)
      {
        ChooseBox.Show("Сохраните отчет перед анализом ячейки!", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
      }
      else
      {
        // Same guard as row analysis. The column is resolved from its link so the analysis is
        // narrowed to one cell.
        ColumnDescription description = ReportTableModel.GetColumnDescription(SimpleModel, args.ColumnLink);
        SavedFormTasks.AnalyzeReport(SimpleModel.ReportModel.SavedFormInfo, new bool?(false), SimpleModel.TableDescription, args.GroupLink, args.GroupCode, new int?(args.DictionRowLink), args.RowCode, description);
      }
    }

    private void View_CellCalcAnalyze(IReportTableView sender, CellAnalyzeEventArgs args)
    {
      if (args.SavedFormLink < 0 || args.DictionRowLink < 0)
      {
        ChooseBox.Show("Сохраните отчет перед анализом ячейки!", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
      }
      else
      {
        // The protocol is built in the background and read in the completion callback through the
        // captured variable. A null protocol shows a warning instead of an empty HTML page.
        StringBuilder protocol = (StringBuilder) null;
        BeginBackgroundCommand("Анализ досчета ячейки...", BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
        {
          result = (object) null;
          protocol = SimpleModel.CreateCellCallAnalyzeProtocol(bgHandler, args.SavedRowLink, args.ColumnLink);
          return true;
        }), new object[0]).OnCompleted((OnCompletedCommand) ((s2, e2) =>
        {
          if (protocol != null)
            View.ShowHtmlProtocol(protocol.ToString(), "Протокол досчета", false);
          else
            ChooseBox.Show("Протокол анализа досчета ячейки пуст", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
        })).OnFailed((OnFailedCommand) ((s3, e3) => SvodTasks.SaveAndShowSvodError(e3.Message, e3))));
      }
    }

    /// <summary>
    /// Passes the edit request up to the parent report view. A missing Edit value counts as true.
    /// The call does nothing when no parent view is found.
    /// </summary>
    private void View_Edit(IReportTableView sender, ReportTableEditEventArgs args)
    {
      IReportView reportView = GetReportView();
      if (reportView == null)
        return;
      reportView.SetEditState(!args.Edit.HasValue || args.Edit.Value);
    }

    /// <summary>
    /// Bulk data operations listed in AvailableGroupDataOperations go to DoModifyDataOperation. Any
    /// other code picks a progress caption, may run synchronous pre-steps, and then always starts a
    /// background command. Its body only acts on GROUP_BY_CODE_PART and PRINT_TABLE, and the
    /// completion only on PRINT_TABLE and GROUP_BY_CODE_PART.
    /// </summary>
    private void View_GroupOperation(
      IReportTableView sender,
      ObjectGroupOperationEventArgs args)
    {
      if (ReportTableModel.AvailableGroupDataOperations.Contains(args.OperationCode))
      {
        DoModifyDataOperation(args);
      }
      else
      {
        string text = "Выполнение операции...";
        IReportView reportView = GetReportView();
        // Whether the parent report already had unsaved changes is captured before the operation.
        // The GROUP_BY_CODE_PART completion uses this to clear edit state only if the grouping
        // itself was the only change.
        bool hasChanges = reportView != null && reportView.HasChanges;
        switch (args.OperationCode)
        {
          case "PRINT_TABLE":
            text = "Печать таблицы отчета...";
            break;
          case "SMETA_DETALIZE":
            // A negative LinkSavedForm means the report has never been saved. Detail breakdown
            // needs saved links, so the method returns with a warning before any background work.
            if (SimpleModel.SavedForm.LinkSavedForm < 0)
            {
              ChooseBox.Show("Перед выполнением операции необходимо сохранить отчет", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
              return;
            }
            SerializableDictionary<string> additional = args.Additional;
            // ROW_INDEX and COL are required. A missing entry, an unknown column, or a row without
            // a saved link, a code or (for grouped tables) a group code returns silently.
            if (additional == null || !additional.ContainsKey("ROW_INDEX") || !additional.ContainsKey("COL"))
              return;
            int index = Convert.ToInt32(additional["ROW_INDEX"]);
            string key = additional["COL"].ToString();
            ColumnDescription columnDescription = ReportTableModel.GetColumnDescription(SimpleModel, key);
            if (columnDescription == null)
              return;
            // Only data columns without the Type flag qualify. Any other column shows a warning
            // and stops.
            if (!columnDescription.IsData || columnDescription.Type)
            {
              ChooseBox.Show("Детализация доступна только для числовых колонок с данными", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
              return;
            }
            DataRow dataRow = SimpleModel.ReportEditTable.Rows[index];
            if (CoreUtils.IsNullOrDBNullOrEmpty(dataRow["LINK_SAVED_ROW"]) || CoreUtils.IsNullOrDBNullOrEmpty(dataRow["CODE"]) || (SimpleModel.TableDescription.GroupDictionLink.HasValue && CoreUtils.IsNullOrDBNullOrEmpty(dataRow[SimpleModel.GroupCodeColumn.Key])))
              return;
            if ((int) dataRow["LINK_SAVED_ROW"] < 0)
            {
              ChooseBox.Show("Детализация доступна только для сохраненных строк. Сохраните отчет перед запуском детализации.", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
              return;
            }
            TableCellDescription tableCellDescription = new TableCellDescription();
            tableCellDescription.Guid = new Guid?();
            tableCellDescription.SavedFormLink = SimpleModel.OutcomeIdentifier.SavedFormLink;
            tableCellDescription.SavedRowLink = (int) dataRow["LINK_SAVED_ROW"];
            tableCellDescription.DictionRowLink = (int) dataRow["LINK_DICTION_ROW"];
            tableCellDescription.RowCode = dataRow["CODE"].ToString();
            tableCellDescription.Column = columnDescription;
            tableCellDescription.GroupLink = 0;
            tableCellDescription.GroupCode = string.Empty;
            // Group link and code are filled only for tables with a group dictionary, and stay 0
            // and empty otherwise.
            if (SimpleModel.TableDescription.GroupDictionLink.HasValue)
            {
              if (!CoreUtils.IsNullOrDBNullOrEmpty(dataRow["LINK_DICTION_ROW_GROUP"]))
                tableCellDescription.GroupLink = (int) dataRow["LINK_DICTION_ROW_GROUP"];
              if (!CoreUtils.IsNullOrDBNullOrEmpty(dataRow[SimpleModel.GroupCodeColumn.Key]))
                tableCellDescription.GroupCode = dataRow[SimpleModel.GroupCodeColumn.Key].ToString();
            }
            // Static tables identify the row by diction link and clear the row code. Other tables
            // keep the code and zero the diction link.
            if (SimpleModel.IsStaticTable)
              tableCellDescription.RowCode = string.Empty;
            else
              tableCellDescription.DictionRowLink = 0;
            // The cell description goes to the detail presenter through the SMETA_DETALIZE key
            // built in GetSelectablePresenterKey. Execution then goes on to the generic background
            // command, which does nothing for this code.
            OnValuesSelecting((SelectingViewEventBaseArgs) new SelectingViewEventArgs.Builder("SMETA_DETALIZE", (object) null).OutcomeIdentifier((IOutcomeIdentifier) new DetalizeReportCellBySmetaIdentifier()
            {
              CellDescription = tableCellDescription
            }).Build());
            break;
          case "GROUP_BY_CODE_PART":
            text = "Группировка по коду...";
            break;
          case "PASTE_FROM_EXCEL":
            // The paste runs its own background command from here, and the generic command below
            // still starts afterwards with the default caption.
            TryPasteFromExcel(SimpleModel.ExcelContext);
            break;
        }
        BeginBackgroundCommand(text, BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
        {
          result = (object) null;
          switch (args.OperationCode)
          {
            case "GROUP_BY_CODE_PART":
              // The grouping settings must be a GroupByCodeSettings under GROUP_BY_CODE_SETTINGS.
              // Any other value skips the grouping, and the completion still runs.
              if (args.Additional["GROUP_BY_CODE_SETTINGS"] is ReportTableModel.GroupByCodeSettings settings)
              {
                SimpleModel.PrepareGroupByCode(settings);
                break;
              }
              break;
            case "PRINT_TABLE":
              // Printing reads IGNORE_EMPTY_COL, FILE_STREAM, FILTER and COLUMNS without checking
              // that they exist, so the caller must supply them. ROW_INDEX and SORT are optional.
              // An empty column list leaves PrintColumns unset rather than printing no columns.
              ReportTableModel.PrintTableContext printContext = new ReportTableModel.PrintTableContext((ISaveReportTableModel) SimpleModel)
              {
                IgnoreEmptyColumns = Convert.ToBoolean(args.Additional["IGNORE_EMPTY_COL"]),
                Stream = (Stream) args.Additional["FILE_STREAM"],
                Filter = args.Additional["FILTER"].ToString(),
                SavedRowLinks = args.ObjectLinks
              };
              List<string> printColumns = (List<string>) args.Additional["COLUMNS"];
              if (printColumns.Any<string>())
                printContext.PrintColumns = printColumns;
              if (args.Additional.ContainsKey("ROW_INDEX"))
                printContext.RowIndexes = (List<int>) args.Additional["ROW_INDEX"];
              if (args.Additional.ContainsKey("SORT"))
                printContext.Sort = args.Additional["SORT"].ToString();
              SimpleModel.TryPrintTable(bgHandler, printContext);
              break;
          }
          return true;
        }), new object[0]).OnCompleted((OnCompletedCommand) ((s3, e3) =>
        {
          switch (args.OperationCode)
          {
            case "PRINT_TABLE":
              // After printing, the file named in FILE_NAME is opened with the shell's default
              // handler, but only outside the web client.
              string fileName = args.Additional["FILE_NAME"].ToString();
              if (!SvodApplication.IsWebClient)
                Process.Start(fileName);
              break;
            case "GROUP_BY_CODE_PART":
              if (!hasChanges && reportView != null)
                reportView.SetEditState(false);
              View.AfterReportTableGroupOperation(args);
              break;
          }
        })).OnFailed((OnFailedCommand) ((s2, e2) => SvodTasks.SaveAndShowSvodError(e2.Message, e2))).OnProgress(new ProgressChangedEventHandler(OnProgress)));
      }
    }

    /// <summary>
    /// Applies one arithmetic operation (zero, share, multiply or round) to the given saved rows
    /// and columns. The operation code selects both the model method and the midpoint rounding
    /// mode. The parent report view is bracketed with Start and EndGroupOperations so it treats the
    /// batch as one change.
    /// </summary>
    private void DoModifyDataOperation(ObjectGroupOperationEventArgs args)
    {
      Action<IBackgroundHandler, List<int>, List<string>, MidpointRounding> action = (Action<IBackgroundHandler, List<int>, List<string>, MidpointRounding>) null;
      // Codes ending in _BANK use MidpointRounding.ToEven, and the rest use AwayFromZero. For
      // example, a midpoint value of 2.5 rounds to 2 under ToEven and to 3 under AwayFromZero.
      MidpointRounding midpointRounding = MidpointRounding.AwayFromZero;
      // More than 100 object links send the work to a background command. For example, 150 links
      // run in the background, while exactly 100, fewer, or a null list run synchronously on the
      // calling thread.
      bool flag = args.ObjectLinks != null && args.ObjectLinks.Count > 100;
      string operationCode = args.OperationCode;
      switch (operationCode)
      {
        case "SET_TO_ZERO":
          action = new Action<IBackgroundHandler, List<int>, List<string>, MidpointRounding>(SimpleModel.SetToZero);
          break;
        case "SHARE":
          action = new Action<IBackgroundHandler, List<int>, List<string>, MidpointRounding>(SimpleModel.Share);
          break;
        case "SHARE_BANK":
          action = new Action<IBackgroundHandler, List<int>, List<string>, MidpointRounding>(SimpleModel.Share);
          midpointRounding = MidpointRounding.ToEven;
          break;
        case "MULTIPLY":
          action = new Action<IBackgroundHandler, List<int>, List<string>, MidpointRounding>(SimpleModel.Multiply);
          break;
        case "ROUND_TO_INT":
          action = new Action<IBackgroundHandler, List<int>, List<string>, MidpointRounding>(SimpleModel.RoundToInt);
          break;
        case "ROUND_TO_INT_BANK":
          action = new Action<IBackgroundHandler, List<int>, List<string>, MidpointRounding>(SimpleModel.RoundToInt);
          midpointRounding = MidpointRounding.ToEven;
          break;
        case "ROUND_TO_FLOAT":
          action = new Action<IBackgroundHandler, List<int>, List<string>, MidpointRounding>(SimpleModel.RoundToFloat);
          break;
        case "ROUND_TO_FLOAT_BANK":
          action = new Action<IBackgroundHandler, List<int>, List<string>, MidpointRounding>(SimpleModel.RoundToFloat);
          midpointRounding = MidpointRounding.ToEven;
          break;
      }
      IReportView reportView = GetReportView();
      ViewContext viewContext = GetReportViewContext();
      if (reportView != null)
        reportView.StartGroupOperations();
      View.BeforeGroupOperations();
      List<string> codes = (List<string>) null;
      // COLUMNS is optional. A missing entry, or a value that is not a List of strings, passes
      // null column codes to the model method.
      if (args.Additional != null && args.Additional.ContainsKey("COLUMNS"))
        codes = args.Additional["COLUMNS"] as List<string>;
      if (action == null)
        return;
      if (flag)
        BeginBackgroundCommand("Пересчет документа...", BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(delegate(IBackgroundHandler bghandler2, out object result2, object[] args2)
        {
          result2 = (object) null;
          action(bghandler2, args.ObjectLinks, codes, midpointRounding);
          return true;
        }), new object[0]).OnCompleted((OnCompletedCommand) ((sender2, e2) =>
        {
          if (reportView != null)
            reportView.EndGroupOperations();
          View.AfterGroupOperations();
        })).OnFailed((OnFailedCommand) ((sender3, e3) =>
        {
          if (reportView != null)
            reportView.EndGroupOperations();
          View.AfterGroupOperations();
          SvodTasks.SaveAndShowSvodError(e3.Message, e3);
        })).OnProgress(new ProgressChangedEventHandler(OnProgress)), viewContext ?? ViewContext);
      else
      {
        // In the synchronous path the group-operation state is ended right after the action.
        action((IBackgroundHandler) null, args.ObjectLinks, codes, midpointRounding);
        if (reportView != null)
          reportView.EndGroupOperations();
        View.AfterGroupOperations();
      }
    }

    /// <summary>
    /// Rebuilds the table after the sidewall visibility mode changes, using the report's attribute
    /// dictionary as a DataTable. The view is notified on success and on failure, so it can restore
    /// its state either way.
    /// </summary>
    private void View_ChangeSidewallVisible(IReportTableView sender, SidewallVisibleEventArgs args)
    {
      IReportView reportView = GetReportView();
      // The web client never counts as having pending changes here, so after the rebuild it always
      // clears the parent edit state. On the desktop, edit state is cleared only when there were
      // no changes beforehand.
      bool hasChanges = !SvodApplication.IsWebClient && reportView != null && reportView.HasChanges;
      BeginBackgroundCommand("Построение таблицы отчета...", BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(delegate(IBackgroundHandler bghandler2, out object result, object[] args2)
      {
        result = (object) null;
        DataTable models = SimpleModel.ReportModel.AttributesDictionary.ToDataTable();
        SimpleModel.SetSidewallVisibleMode(bghandler2, models);
        return true;
      }), new object[0]).OnCompleted((OnCompletedCommand) ((sender2, e2) =>
      {
        if (!hasChanges && reportView != null)
          reportView.SetEditState(false);
        View.AfterChangeSidewallVisible(args.OnShown);
      })).OnFailed((OnFailedCommand) ((sender3, e3) =>
      {
        SvodTasks.SaveAndShowSvodError(e3.Message, e3);
        View.AfterChangeSidewallVisible(args.OnShown);
      })));
    }

    /// <summary>
    /// The sidewall table, the group table (only for tables with a group dictionary) and the
    /// auto-value dictionaries are loaded in the background. View.DoPaste is then called from
    /// inside the background body. AfterPaste runs on completion, failure and confirmed termination
    /// alike, so the view always leaves paste mode.
    /// </summary>
    private void View_Paste(IReportTableView sender, PasteCellsEventArgs args)
    {
      BeginBackgroundCommand("Вставка...", BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
      {
        result = (object) null;
        DataTable sidewallTable = SimpleModel.GetSidewallTable(bgHandler, SidewallVisibleType.All);
        DataTable dataTable = (DataTable) null;
        if (SimpleModel.TableDescription.GroupDictionLink.HasValue)
          dataTable = UniDictModel.GetDataTable(SimpleModel.GetGroups(bgHandler, SidewallVisibleType.All));
        SerializableDictionary<int, DataSet> dictionariesForAutoValue = SimpleModel.GetDictionariesForAutoValue(bgHandler);
        View.DoPaste(args.PasteMode, sidewallTable, dataTable, dictionariesForAutoValue);
        return true;
      }), new object[0]).OnCompleted((OnCompletedCommand) ((sender2, e2) => View.AfterPaste())).OnFailed((OnFailedCommand) ((sender3, e3) =>
      {
        View.AfterPaste();
        SvodTasks.SaveAndShowSvodError(e3.Message, e3);
      })).OnTerminate((OnTerminateCommand) (s4 =>
      {
        View.AfterPaste();
        return TerminationType.ConfirmedTerminate;
      })).OnProgress(new ProgressChangedEventHandler(OnProgress)));
    }

    /// <summary>
    /// Applies the active group as a filter on the group code column and resets the parent edit
    /// state when there were no prior changes. When the group tree is shown, it then rebuilds the
    /// sidewall visibility. It returns at once if the view is disposed or the table has no group
    /// code column.
    /// </summary>
    private void View_LoadGroup(IReportTableView sender, SidewallVisibleEventArgs args)
    {
      if (ViewContext.IsDisposed || SimpleModel.GroupCodeColumn == null)
        return;
      IReportView reportView = GetReportView();
      bool flag = reportView != null && reportView.HasChanges;
      if (SimpleModel.ActiveGroup != null)
        View.SetFilter(new Dictionary<string, object>() { { SimpleModel.GroupCodeColumn.Key, (object) SimpleModel.ActiveGroup.Code } });
      if (!flag && reportView != null)
        reportView.SetEditState(false);
      if (!SimpleModel.ShowGroupTree)
        return;
      View_ChangeSidewallVisible(View, new SidewallVisibleEventArgs()
      {
        OnShown = args.OnShown
      });
    }

    /// <summary>
    /// Row deletion runs in the background and calls AfterDeleteRows on every outcome, including a
    /// confirmed termination.
    /// </summary>
    private void View_DeleteRows(IReportTableView sender, DeleteReportRowsEventArgs args) => BeginBackgroundCommand("Удаление строк...", BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
    {
      result = (object) null;
      SimpleModel.DeleteRows(args.Rows, bgHandler);
      return true;
    }), new object[0]).OnCompleted((OnCompletedCommand) ((s2, e2) => View.AfterDeleteRows())).OnFailed((OnFailedCommand) ((s3, e3) =>
    {
      View.AfterDeleteRows();
      SvodTasks.SaveAndShowSvodError(e3.Message, e3);
    })).OnTerminate((OnTerminateCommand) (s4 =>
    {
      View.AfterDeleteRows();
      return TerminationType.ConfirmedTerminate;
    })).OnProgress(new ProgressChangedEventHandler(OnProgress)));

    /// <summary>
    /// Deletes every row of one group in the background. Completion refreshes the view through
    /// AfterPaste, and failure only reports the error.
    /// </summary>
    private void View_DeleteGroup(IReportTableView sender, DeleteGroupEventArgs args) => BeginBackgroundCommand("Удаление данных группы...", BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
    {
      result = (object) null;
      SimpleModel.DeleteReportGroup(args.GroupLink);
      return true;
    }), new object[0]).OnCompleted((OnCompletedCommand) ((s2, e2) => View.AfterPaste())).OnFailed((OnFailedCommand) ((s3, e3) => SvodTasks.SaveAndShowSvodError(e3.Message, e3))).OnProgress(new ProgressChangedEventHandler(OnProgress)));

    /// <summary>
    /// The read-only flag is left unchanged when no report model is found for this saved form.
    /// </summary>
    private void View_ReportReadOnlyStateRequest(
      IReportTableView sender,
      ReportReadOnlyStateEventArgs args)
    {
      ReportModel reportModel = GetReportModel();
      if (reportModel == null)
        return;
      args.ReadOnly = reportModel.IsReadOnly;
    }

    private void View_ChangesStateRequest(
      IReportTableView sender,
      ReportChangesStateEventArgs args)
    {
      // GetReportView can return null, in which case no changes are reported.
      args.HasChanges = GetReportView()?.HasChanges ?? false;
    }

    /// <summary>
    /// Builds the check-sum rules in the background and tells the view whether it worked. On
    /// failure, CheckSums is cleared, the error is logged and shown as a warning, and the view
    /// context's background handler is reset and unfogged so the screen becomes usable again.
    /// </summary>
    private void View_LoadKS(IReportTableView sender, EventArgs args) => BeginBackgroundCommand("Загрузка контрольных соотношений...", BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand((IBackgroundHandler handler, out object result, object[] arguments) =>
    {
      result = (object) null;
      SimpleModel.CreateCheckSums(handler);
      return true;
    }), new object[0]).OnProgress(new ProgressChangedEventHandler(OnProgress)).OnCompleted((OnCompletedCommand) ((s, cs) => View.AfterLoadCheckSums(true))).OnFailed((OnFailedCommand) ((s2, e2) =>
    {
      SimpleModel.CheckSums = (DataSet) null;
      View.AfterLoadCheckSums(false);
      ErrorHelper.LogError(string.Format("Не удалось создать правила контрольных соотношений. Автодосчет невозможен. Причина: {0}", (object) e2.Message), e2);
      ChooseBox.Show(string.Format("Автодосчет для таблицы [{0}] формы [{1}] не поддерживается", (object) SimpleModel.TableDescription.Name, (object) SimpleModel.ReportTask.FormCode), "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
      if (ViewContext != null)
      {
        ViewContext.ResetBackgroundHandler((Exception) null, true);
        ViewContext.Unfog();
      }
    })));

    /// <summary>
    /// Toggles auto-calculation. If it is already on it is disabled, and otherwise it is enabled,
    /// which may load rules with the handler. The failure path matches View_LoadKS.
    /// </summary>
    private void View_LoadKS2(IReportTableView sender, ViewEventArgs args) => BeginBackgroundCommand("Загрузка контрольных соотношений...", BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand((IBackgroundHandler handler, out object result, object[] arguments) =>
    {
      result = (object) null;
      if (SimpleModel.IsAutoCalculateEnable)
        SimpleModel.DisableAutoCalculate(false);
      else
        SimpleModel.EnableAutoCalculate(handler);
      return true;
    }), new object[0]).OnProgress(new ProgressChangedEventHandler(OnProgress)).OnCompleted((OnCompletedCommand) ((s, cs) => View.AfterLoadCheckSums(true))).OnFailed((OnFailedCommand) ((s2, e2) =>
    {
      SimpleModel.CheckSums = (DataSet) null;
      View.AfterLoadCheckSums(false);
      ErrorHelper.LogError(string.Format("Не удалось создать правила контрольных соотношений. Автодосчет невозможен. Причина: {0}", (object) e2.Message), e2);
      ChooseBox.Show(string.Format("Автодосчет для таблицы [{0}] формы [{1}] не поддерживается", (object) SimpleModel.TableDescription.Name, (object) SimpleModel.ReportTask.FormCode), "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
      if (ViewContext != null)
      {
        ViewContext.ResetBackgroundHandler((Exception) null, true);
        ViewContext.Unfog();
      }
    })));

    /// <summary>
    /// Copies one source column into the destination columns for the given saved rows. It is
    /// bracketed like DoModifyDataOperation and runs in the parent report's view context when one
    /// exists.
    /// </summary>
    private void View_CopyColumn(
      IReportTableView sender,
      CopyReportTableColumnsEventArgs args)
    {
      IReportView reportView = GetReportView();
      ViewContext viewContext = GetReportViewContext();
      if (reportView != null)
        reportView.StartGroupOperations();
      View.BeforeGroupOperations();
      BeginBackgroundCommand("Пересчет документа...", BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(delegate(IBackgroundHandler bghandler2, out object result, object[] args2)
      {
        result = (object) null;
        SimpleModel.CopyColumn(bghandler2, args.SourceLink, args.DestinationLinks, args.SavedRowLinks);
        return true;
      }), new object[0]).OnCompleted((OnCompletedCommand) ((sender2, e2) =>
      {
        if (reportView != null)
          reportView.EndGroupOperations();
        View.AfterGroupOperations();
      })).OnProgress(new ProgressChangedEventHandler(OnProgress)).OnFailed((OnFailedCommand) ((sender3, e3) =>
      {
        if (reportView != null)
          reportView.EndGroupOperations();
        View.AfterGroupOperations();
        SvodTasks.SaveAndShowSvodError(e3.Message, e3);
      })), viewContext ?? ViewContext);
    }

    /// <summary>
    /// Nothing is loaded for a saved form whose link is not positive. For a saved form, the
    /// ColumnRights table is rebuilt from scratch with CHECKED, LINK_COL, ORDER and NAME columns
    /// and then handed to the view.
    /// </summary>
    private void View_LoadColumnRights(IReportTableView sender, EventArgs args)
    {
      if (SimpleModel.SavedForm.LinkSavedForm <= 0)
        return;
      BeginBackgroundCommand("Загрузка прав на колонки", BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
      {
        result = (object) null;
        DataTable myDeniedColumns = LoadDataModel2.GetSavedFormMyDeniedColumns(bgHandler, SimpleModel.SavedForm.LinkSavedForm, new LoadDataContext2(DataSource, false));
        SimpleModel.ColumnRights = new DataTable();
        DataSetUtils.AddColumn(SimpleModel.ColumnRights, "CHECKED", typeof (bool));
        DataSetUtils.AddColumn(SimpleModel.ColumnRights, "LINK_COL", typeof (int));
        DataSetUtils.AddColumn(SimpleModel.ColumnRights, "ORDER", typeof (int));
        DataSetUtils.AddColumn(SimpleModel.ColumnRights, "NAME", typeof (string));
        // Only data columns not blocked by rights are listed, sorted by Order. A column is then
        // skipped if the report's DeniedColumns contains its link. When the report model or its
        // denied list is null, the table stays empty.
        List<ColumnDescription> list = SimpleModel.DataColumns.Where<ColumnDescription>((Func<ColumnDescription, bool>) (c => !c.IsBlockedByRights)).OrderBy<ColumnDescription, byte>((Func<ColumnDescription, byte>) (c => c.Order)).ToList<ColumnDescription>();
        ReportModel reportModel = SimpleModel.ReportModel;
        if (reportModel != null)
        {
          DataTable deniedColumns = reportModel.DeniedColumns;
          if (deniedColumns != null)
          {
            foreach (ColumnDescription columnDescription in list)
            {
              if (deniedColumns.Select(string.Format("[{0}] = {1}", (object) "LINK_COL", (object) columnDescription.ColumnLink)).Length == 0)
              {
                DataRow row = SimpleModel.ColumnRights.NewRow();
                // CHECKED is true when the current user's own denied list holds the column. ORDER
                // prefers OrderVisible: for example, OrderVisible 0 with Order 5 gives 5, while
                // OrderVisible 3 gives 3.
                row["CHECKED"] = (object) (myDeniedColumns.Select(string.Format("[{0}] = {1}", (object) "LINK_COL", (object) columnDescription.ColumnLink)).Length != 0);
                row["LINK_COL"] = (object) columnDescription.ColumnLink;
                row["ORDER"] = (object) (columnDescription.OrderVisible > (byte) 0 ? columnDescription.OrderVisible : columnDescription.Order);
                row["NAME"] = (object) columnDescription.Name;
                SimpleModel.ColumnRights.Rows.Add(row);
              }
            }
          }
        }
        SimpleModel.ColumnRights.AcceptChanges();
        return true;
      }), new object[0]).OnCompleted((OnCompletedCommand) ((s2, e2) => View.AfterLoadColumnRights(SimpleModel.ColumnRights))).OnFailed((OnFailedCommand) ((s3, e3) => SvodTasks.SaveAndShowSvodError(e3.Message, e3))));
    }

    /// <summary>
    /// Turns the rights grid into a one-table DataSet for saving. A checked row gets DEL 0 and
    /// blocks the column locally with the web-services disable reason. An unchecked row gets DEL 1
    /// and lifts that block. A row is still written even when its column link matches no column
    /// description.
    /// </summary>
    private void View_SaveColumnRights(
      IReportTableView sender,
      SaveColumRightsEventArgs args)
    {
      SvodSaveResult columnPermissionsSaveResult = (SvodSaveResult) null;
      BeginBackgroundCommand("Сохранение прав на колонки", BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
      {
        result = (object) null;
        DataSet dataSet = new DataSet();
        DataTable table = dataSet.Tables.Add("tabSavedFormPermission");
        DataSetUtils.AddColumn(table, "DEL", typeof (byte));
        DataSetUtils.AddColumn(table, "LINK_COL", typeof (int));
        ReportModel reportModel = SimpleModel.ReportModel;
        foreach (DataRow row in args.Rights.Rows)
        {
          int del = (bool) row["CHECKED"] ? 0 : 1;
          int num = (int) row["LINK_COL"];
          ColumnDescription columnDescription = ReportTableModel.GetColumnDescription(SimpleModel, num);
          if (columnDescription != null)
          {
            if (del == 0)
            {
              columnDescription.DisableReason |= ColumnDescriptionDisableReason.WebServicesPermissions;
              SimpleModel.AddSafeBlockedColumn(reportModel, columnDescription);
            }
            else
            {
              columnDescription.RemoveDisableReason(ColumnDescriptionDisableReason.WebServicesPermissions);
              SimpleModel.RemoveSelfBlockedColumn(reportModel, columnDescription);
            }
          }
          table.Rows.Add((object) del, (object) num);
        }
        table.AcceptChanges();
        columnPermissionsSaveResult = SimpleModel.SaveColumnPermissions(bgHandler, dataSet, args.DenyMode);
        return true;
      }), new object[0]).OnCompleted((OnCompletedCommand) ((s2, e2) => View.AfterSaveColumnRights(columnPermissionsSaveResult))).OnFailed((OnFailedCommand) ((s3, e3) => SvodTasks.SaveAndShowSvodError(e3.Message, e3))));
    }

    /// <summary>
    /// Every row of the area grid gets the same DEL flag from args.Del. The group link is read
    /// through TryToInt, while the column and row links are cast directly. The area table is parsed
    /// into the table properties before saving.
    /// </summary>
    private void View_SaveRandRights(IReportTableView sender, SaveRandRightsEventArgs args)
    {
      SvodSaveResult randPermissionsSaveResult = (SvodSaveResult) null;
      BeginBackgroundCommand("Сохранение прав на область", BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
      {
        result = (object) null;
        DataSet dataSet = new DataSet();
        DataTable table = dataSet.Tables.Add("tabSavedFormPermissionCell");
        DataSetUtils.AddColumn(table, "DEL", typeof (byte));
        DataSetUtils.AddColumn(table, "LINK_COL", typeof (int));
        DataSetUtils.AddColumn(table, "LINK_DICTION_ROW_GROUP", typeof (int));
        DataSetUtils.AddColumn(table, "LINK_DICTION_ROW", typeof (int));
        ReportModel reportModel = SimpleModel.ReportModel;
        bool del = args.Del;
        foreach (DataRow row in args.Rand.Rows)
        {
          int linkCol = (int) row["LINK_COL"];
          int num1;
          CoreUtils.TryToInt(row["LINK_DICTION_ROW_GROUP"], out num1);
          int num2 = (int) row["LINK_DICTION_ROW"];
          table.Rows.Add((object) del, (object) linkCol, (object) num1, (object) num2);
        }
        table.AcceptChanges();
        SimpleModel.ReportTableProperties.ParseRandTable(!args.Del, table);
        randPermissionsSaveResult = SimpleModel.SaveRandPermissions(bgHandler, dataSet, args.DenyMode);
        // The denied areas are recorded on the report model only when the save reports ErrorID 0,
        // but the report model is stored whatever the result.
        if (randPermissionsSaveResult.ErrorID == 0)
        {
          foreach (DataRow row in table.Rows)
          {
            int linkCol = (int) row["LINK_COL"];
            int linkDictionRowGroup;
            CoreUtils.TryToInt(row["LINK_DICTION_ROW_GROUP"], out linkDictionRowGroup);
            int num1 = (int) row["LINK_DICTION_ROW"];
            SimpleModel.AddSafeDeniedRand(del, reportModel, linkCol, linkDictionRowGroup, num1);
          }
        }
        reportModel.Store();
        return true;
      }), new object[0]).OnCompleted((OnCompletedCommand) ((s2, e2) => View.AfterSaveRandRights(randPermissionsSaveResult))).OnFailed((OnFailedCommand) ((s3, e3) => SvodTasks.SaveAndShowSvodError(e3.Message, e3))));
    }

    /// <summary>
    /// Broadcasts a shared option to every opened report table presenter whose model key carries a
    /// view context identifier, this one included. Keys without an opened presenter are skipped.
    /// </summary>
    private void View_SharedOptionChanged(
      IReportTableView sender,
      SharedTableOptionChangeEventArgs args)
    {
      List<ModelKey> list = ModelSeeker.FindModelKeys<ReportTableModel>((Predicate<ModelKey>) null, (string) null).Where<ModelKey>((Func<ModelKey, bool>) (key => key.AdditionalKeyPart is ViewContextIdentifier)).ToList<ModelKey>();
      foreach (ReportTablePresenter reportTablePresenter in list.Select<ModelKey, ReportTablePresenter>(new Func<ModelKey, ReportTablePresenter>(DomainProvider.GetOpenedPresenter<ReportTablePresenter>)).Where<ReportTablePresenter>((Func<ReportTablePresenter, bool>) (presenter => presenter != null)))
        reportTablePresenter.View.SetSharedOption(args);
    }

    private void View_CleanReportTableColumn(
      IReportTableView sender,
      ClearReportTableColumnsEventArgs args)
    {
      // Clears one column over the given saved rows using the same bracket as View_CopyColumn. For
      // RRO form tables the whole view is then refreshed after the group operation ends.
      IReportView reportView = GetReportView();
      ViewContext viewContext = GetReportViewContext();
      if (reportView != null)
        reportView.StartGroupOperations();
      View.BeforeGroupOperations();
      BeginBackgroundCommand("Пересчет документа...", BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(delegate(IBackgroundHandler bghandler2, out object result, object[] args2)
      {
        result = (object) null;
        SimpleModel.ClearColumn(bghandler2, args.ColumnLink, args.SavedRowLinks);
        return true;
      }), new object[0]).OnCompleted((OnCompletedCommand) ((sender2, e2) =>
      {
        if (reportView != null)
          reportView.EndGroupOperations();
        View.AfterGroupOperations();
        if (!SimpleModel.IsRROFormTable)
          return;
        View.RefreshView((IViewState) null);
      })).OnProgress(new ProgressChangedEventHandler(OnProgress)).OnFailed((OnFailedCommand) ((sender3, e3) =>
      {
        if (reportView != null)
          reportView.EndGroupOperations();
        View.AfterGroupOperations();
        SvodTasks.SaveAndShowSvodError(e3.Message, e3);
      })), viewContext ?? ViewContext);
    }

    /// <summary>
    /// A cell whose column points to a sub-table, and whose row and column form a sub-cell, opens
    /// the nested table filtered to that cell. The sub-table is found by matching its Order to the
    /// column's SubTable value. Any other cell opens a universal dictionary picker for the column.
    /// </summary>
    private void View_PrepareSelectCell(IReportTableView sender, SelectReportTableCellEventArgs args)
    {
      if (args.ColumnDescription.SubTable.HasValue && args.ReportTableCell != null && SimpleModel.IsSubCell(args.ReportTableCell.RowCode, args.ReportTableCell.ColumnKey))
      {
        TableDescription subTable = GetReportModel().Tables.First<TableDescription>((Func<TableDescription, bool>) (t => t.Order == args.ColumnDescription.SubTable.Value));
        SavedFormTasks.OpenSavedFormSubTable((ISimplePresenter) this, (IOutcomeIdentifier) new ReportTableIdentifier()
        {
          SavedFormLink = SimpleModel.SavedForm.LinkSavedForm,
          TableLink = subTable.TableLink,
          FilterCell = args.ReportTableCell
        }, args.ReportTableCell, (ViewContext) new HostContainerContext(args.HostContainer));
      }
      else
      {
        DataRow tableRow = SimpleModel.ReportEditTable.Rows[args.RowIndex];
        // Cached time stamps for the column's dictionary are passed to the picker when present. A
        // column without a dictionary link uses link 0.
        ReportTableModel.DictionCacheContext cacheContext = SimpleModel.TryGetDictionCacheContext(args.ColumnDescription.DictionLink.GetValueOrDefault());
        UniDictItemSelectIdentifier identifier = new UniDictItemSelectIdentifier()
        {
          DictionLink = args.ColumnDescription.DictionLink.GetValueOrDefault(),
          Date = new DateTime?(SimpleModel.Date),
          BudgetLink = SimpleModel.ReportTask.BudgetLink,
          OrganizationLink = SimpleModel.ReportTask.OrganizationLink,
          MultiSelect = SavedFormTableModel.IsColumnMultiselectable(SimpleModel.Columns, args.ColumnDescription),
          BaseTimeStamp = cacheContext == null ? (DateTime?) null : cacheContext.TryGetBaseTimeStamp(),
          DeltaTimeStamp = cacheContext == null ? (DateTime?) null : cacheContext.TryGetDeltaTimeStamp(SimpleModel.ReportTask),
          Title = args.ColumnDescription.Name
        };
        // This array is the Current value that OnValuesSelected and GetSelectablePresenterKey
        // unpack later: saved row link, column key, row index.
        object[] current = new object[3]
        {
          tableRow["LINK_SAVED_ROW"],
          (object) args.ColumnDescription.Key,
          (object) args.RowIndex
        };
        // When a cached filter and schema exist for this column and the grid-filter option is
        // already known, the picker opens at once with the cached values. Otherwise the filter is
        // computed in a background command first.
        if (cacheContext != null && cacheContext.Columns != null && (cacheContext.Columns.ContainsKey(args.ColumnDescription.Key) && SimpleModel.SaveGridFilter.HasValue))
        {
          ReportTableModel.DictionCacheColumnContext column = cacheContext.Columns[args.ColumnDescription.Key];
          identifier.BaseFilter = column.BaseFilter;
          identifier.OverrideVisualSchema = column.VisualSchema;
          identifier.SaveGridFilter = SimpleModel.SaveGridFilter;
          // Codes lists the column's current value in every non-empty row, so the picker receives
          // the codes already used in the table.
          List<string> list = SimpleModel.GetNotEmptyRows().Select<DataRow, string>((Func<DataRow, string>) (r => r[args.ColumnDescription.Key].ToString())).ToList<string>();
          identifier.Codes = list;
          OnValuesSelecting((SelectingViewEventBaseArgs) new SelectingViewEventArgs.Builder("UNIDICT_SELECT", (object) current).OutcomeIdentifier((IOutcomeIdentifier) identifier).SelectingViewContext((ViewContext) new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Modal)
          {
            FrameInfo = new FrameInfo()
            {
              Text = args.ColumnDescription.Name
            }
          }).BlockingViewContext(ViewContext).Build());
        }
        else
          BeginBackgroundCommand(identifier.Title, BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
          {
            List<string> items = SimpleModel.GetNotEmptyRows().Select<DataRow, string>((Func<DataRow, string>) (r => r[args.ColumnDescription.Key].ToString())).ToList<string>();
            identifier.Codes = items;
            DataTable dataTable = SimpleModel.ReportModel.AttributesDictionary.ToDataTable();
            DataRow dataRow = SimpleModel.ReportEditTable.Rows[args.RowIndex];
            // Group columns are filtered against the group table. Sidewall columns load the
            // sidewall dictionary only when the column's dictionary is the table's own sidewall
            // dictionary. Data columns join their dictionary filters with AND, for example two
            // filters "A" and "B" become "A AND B".
            if (args.ColumnDescription.IsGroup)
            {
              DataTable groups = UniDictModel.GetDataTable(SimpleModel.GetGroups(bgHandler, SidewallVisibleType.All));
              identifier.BaseFilter = SimpleModel.GetUniDictTableFilter(bgHandler, dataTable, groups, args.ColumnDescription, tableRow);
            }
            else if (args.ColumnDescription.IsSidewall)
            {
              DataTable sidewall = (DataTable) null;
              if (Nullable.Equals<int>(args.ColumnDescription.DictionLink, SimpleModel.TableDescription.SidewallDictionLink))
                sidewall = UniDictModel.GetDataTable(SimpleModel.LoadUniDict(bgHandler, args.ColumnDescription.DictionLink.GetValueOrDefault()));
              identifier.BaseFilter = SimpleModel.GetUniDictTableFilter(bgHandler, dataTable, sidewall, args.ColumnDescription, dataRow);
            }
            else if (args.ColumnDescription.IsData)
              identifier.BaseFilter = StringHelper.ToString<string>((IEnumerable<string>) ReportTableModel.GetColumnDictionaryFilters(bgHandler, SimpleModel.ReportModel, SimpleModel, dataTable, args.ColumnDescription.DictionFilterValue, tableRow), " AND ");
            identifier.OverrideVisualSchema = SimpleModel.GetColumnDictionaryVisualSchema(args.ColumnDescription);
            // The user's saved grid-filter option is stored on the model. Together with the cache
            // entry added in OnValuesSelected, it lets later picks on the same column take the
            // immediate path.
            SimpleModel.SaveGridFilter = new bool?(UniDictModel.GetUniDictSaveFilterOption(bgHandler, DataSource, SvodApplication.CurrentUser.GetUserLink(DataSource)));
            identifier.SaveGridFilter = SimpleModel.SaveGridFilter;
            result = (object) null;
            return true;
          }), new object[0]).OnProgress(new ProgressChangedEventHandler(OnProgress)).OnCompleted((OnCompletedCommand) ((s2, e2) => OnValuesSelecting((SelectingViewEventBaseArgs) new SelectingViewEventArgs.Builder("UNIDICT_SELECT", (object) current).OutcomeIdentifier((IOutcomeIdentifier) identifier).SelectingViewContext((ViewContext) new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Modal)
          {
            FrameInfo = new FrameInfo()
            {
              Text = args.ColumnDescription.Name
            }
          }).BlockingViewContext(ViewContext).Build()))).OnFailed((OnFailedCommand) ((s3, e3) => SvodTasks.SaveAndShowSvodError(string.Format("Ошибка при получении справочника для графы '{0}'", (object) args.ColumnDescription.Title), e3))));
      }
    }

    /// <summary>
    /// Writes one value into a table cell by row index. An index outside the edit table, or a null
    /// edit table, leaves the row null and returns. Known columns are handled by kind. Otherwise a
    /// fixed set of system column keys is handled, and any other key is ignored.
    /// </summary>
    private void View_ModifyReportTableCell(
      IReportTableView sender,
      ModifyReportTableCellEventArgs args)
    {
      DataRow tableRow = (DataRow) null;
      if (SimpleModel.ReportEditTable != null && args.RowIndex >= 0 && args.RowIndex < SimpleModel.ReportEditTable.Rows.Count)
        tableRow = SimpleModel.ReportEditTable.Rows[args.RowIndex];
      ColumnDescription columnDescription = ReportTableModel.GetColumnDescription(SimpleModel, args.ColumnKey);
      if (tableRow == null)
        return;
      if (columnDescription != null)
      {
        if (columnDescription.IsGroup)
        {
          DataTable groupTable = args.GroupTable ?? View.GroupDataTable;
          // PreModifyReportRowInternal writes the raw value first, and the value read back from
          // the row is what ModifyReportRow receives. Callers that reuse args.Value afterwards
          // therefore see the value as stored.
          SimpleModel.PreModifyReportRowInternal(tableRow, columnDescription.Key, args.Value);
          args.Value = tableRow[columnDescription.Key];
          SimpleModel.ModifyReportRow(tableRow, columnDescription.Key, args.Value, (DataTable) null, groupTable, (Dictionary<string, string>) null);
        }
        else if (columnDescription.IsSidewall)
        {
          // A dictionary item rebuilds the sidewall columns directly. A plain code is pre-written
          // and then resolved, and auto values are computed only when the row's code is complete.
          if (args.Value is Dictionary<string, object> forUniDictItemRow)
          {
            SimpleModel.ModifySidewallFromDictionary(tableRow, forUniDictItemRow, columnDescription, new DictionaryList() { forUniDictItemRow });
          }
          else
          {
            SimpleModel.PreModifyReportRowInternal(tableRow, columnDescription.Key, args.Value);
            args.Value = tableRow[columnDescription.Key];
            // Inside a running thread the change is applied inline with no handler. Otherwise it
            // is queued as a background command, so the cell is not fully updated until that
            // command finishes.
            if (IsInThread)
            {
              Dictionary<string, string> autoValues = ReportTableModel.IsFullCode(SimpleModel, tableRow) ? SimpleModel.GetAutoValue((IBackgroundHandler) null, tableRow, args.Dictionaries, columnDescription.Key) : (Dictionary<string, string>) null;
              SimpleModel.ModifyReportRow(tableRow, columnDescription.Key, args.Value, (DataTable) null, (DataTable) null, autoValues);
            }
            else
            {
              BeginBackgroundCommand("Изменение ячейки...", BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
              {
                result = (object) null;
                Dictionary<string, string> autoValues = ReportTableModel.IsFullCode(SimpleModel, tableRow) ? SimpleModel.GetAutoValue(bgHandler, tableRow, args.Dictionaries, columnDescription.Key) : (Dictionary<string, string>) null;
                SimpleModel.ModifyReportRow(tableRow, columnDescription.Key, args.Value, (DataTable) null, (DataTable) null, autoValues);
                return true;
              }), new object[0]).OnProgress(new ProgressChangedEventHandler(OnProgress)).OnFailed((OnFailedCommand) ((s3, e3) => SvodTasks.SaveAndShowSvodError(e3.Message, e3))));
            }
          }
        }
        else if (columnDescription.IsData)
          SimpleModel.ModifyReportRow(tableRow, columnDescription.Key, args.Value, (DataTable) null, (DataTable) null, (Dictionary<string, string>) null);
      }
      else
      {
        switch (args.ColumnKey)
        {
          case "LINK_SAVED_ROW":
            SimpleModel.ModifyReportRow(tableRow, "LINK_SAVED_ROW", (object) Convert.ToInt32(args.Value), (DataTable) null, (DataTable) null, (Dictionary<string, string>) null);
            break;
          case "LINK_DICTION_ROW":
            // The sidewall and group tables come from the event when supplied, and otherwise from
            // the view's loaded copies.
            DataTable sidewallTable = args.SidewallTable ?? View.FullSidewallTable;
            SimpleModel.ModifyReportRow(tableRow, "LINK_DICTION_ROW", args.Value, sidewallTable, (DataTable) null, (Dictionary<string, string>) null);
            break;
          case "LINK_DICTION_ROW_GROUP":
            DataTable groupTable = args.GroupTable ?? View.GroupDataTable;
            SimpleModel.ModifyReportRow(tableRow, "LINK_DICTION_ROW_GROUP", args.Value, (DataTable) null, groupTable, (Dictionary<string, string>) null);
            break;
          case "SIDEWALL_GROUP":
            // SIDEWALL_GROUP writes the item into the first group column. It needs a non-empty
            // SerializableDictionary value and at least one group column, and otherwise changes
            // nothing.
            ColumnDescription column = SimpleModel.GroupColumns.FirstOrDefault<ColumnDescription>();
            SerializableDictionary<string> serializableDictionary = args.Value as SerializableDictionary<string>;
            if (column != null && serializableDictionary != null && serializableDictionary.Count > 0)
              SimpleModel.ModifyReportRow(tableRow, column.Key, (Dictionary<string, object>) serializableDictionary, (DataTable) null, (DataTable) null, (Dictionary<string, string>) null);
            break;
          case "RRO_CODE":
            SimpleModel.ModifyRRORowCode(tableRow, args.Value.ToString(), args.SidewallTable ?? View.FullSidewallTable);
            break;
        }
      }
    }

    /// <summary>
    /// The summary is built in the background. A null result shows nothing.
    /// </summary>
    private void View_LoadReportTableInfo(IReportTableView sender, EventArgs args)
    {
      StringBuilder info = (StringBuilder) null;
      BeginBackgroundCommand("Загрузка информации о таблице отчета...", BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
      {
        result = (object) null;
        info = SimpleModel.GetReportTableSummary();
        return true;
      }), new object[0]).OnCompleted((OnCompletedCommand) ((s3, e3) =>
      {
        if (info == null)
          return;
        View.ShowHtmlProtocol(info.ToString());
      })).OnFailed((OnFailedCommand) ((sender2, e2) => SvodTasks.SaveAndShowSvodError(e2.Message, e2))));
    }

    /// <summary>
    /// Runs table-level operations in the background: LOAD_HTML_TEMPLATE reads a template's
    /// content, and ON_PREPARE_DATA loads cell colours and denied areas. A disposed view context
    /// returns at once, and completion also checks for disposal before the view is touched.
    /// </summary>
    private void View_ReportTableGroupOperation(
      IReportTableView sender,
      ObjectGroupOperationEventArgs args)
    {
      if (ViewContext.IsDisposed)
        return;
      BeginBackgroundCommand("Подготовка таблицы...", BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
      {
        result = (object) null;
        switch (args.OperationCode)
        {
          case "LOAD_HTML_TEMPLATE":
            // Single throws unless OBJECT_CODES holds exactly one code, and the error then goes
            // through OnFailed. The template content becomes the command result, which the
            // completion reads from the handler.
            string objectCode = args.GetAdditional<List<string>>("OBJECT_CODES", new List<string>()).Single<string>();
            result = PrintOptionsModel.GetHtmlTemplateFileContent(bgHandler, new SavedFormPrintInfo()
            {
              DataSource = DataSource,
              SavedFormLink = SimpleModel.OutcomeIdentifier.SavedFormLink,
              TemplateName = objectCode
            });
            break;
          case "ON_PREPARE_DATA":
            ReportModel reportModel = SimpleModel.ReportModel;
            // Colour and denied-area loading is skipped for reports identified by Guid and for
            // HTML forms. View edit events are suppressed during the load and restored in finally,
            // so an exception cannot leave them off.
            if (!reportModel.Identifier.Guid.HasValue && !SimpleModel.IsHtmlForm)
            {
              View.IgnoreEditEvent = true;
              try
              {
                SimpleModel.LoadCellColors(bgHandler);
                SimpleModel.MyDeniedRand = reportModel.MyDeniedRand;
              }
              finally
              {
                View.IgnoreEditEvent = false;
              }
            }
            break;
        }
        return true;
      }), new object[0]).OnCompleted((OnCompletedCommand) ((s2, e2) =>
      {
        if (!ViewContext.IsDisposed)
          View.AfterReportTableGroupOperation(args);
        switch (args.OperationCode)
        {
          case "ON_PREPARE_DATA":
            // After preparation the group filter is applied when the group tree is shown. An
            // unsaved HTML form with creation templates, not read-only and not on the web client,
            // then offers to pick a template.
            if (SimpleModel.ShowGroupTree)
              View_LoadGroup(View, new SidewallVisibleEventArgs()
              {
                OnShown = true
              });
            if (SimpleModel.IsHtmlForm && SimpleModel.HasCreationTemplates && !SimpleModel.ReportModel.IsReadOnly && SimpleModel.OutcomeIdentifier.SavedFormLink < 0 && !SvodApplication.IsWebClient && ChooseBox.Show("Создать отчет на основе имеющихся шаблонов?", "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Question) == ChooseBoxDialogResult.Yes)
              OnValuesSelecting((SelectingViewEventBaseArgs) new SelectingViewEventArgs("HTML_REPORT_SELECT_TEMPLATE", (object) SimpleModel));
            break;
          case "LOAD_HTML_TEMPLATE":
            // For template loads the view is notified a second time with HTML_TEMPLATE added, but
            // only when the command produced non-empty content.
            if (s2 is IBackgroundHandler backgroundHandler && !CoreUtils.IsNullOrDBNullOrEmpty(backgroundHandler.Result))
            {
              args.SetAdditional("HTML_TEMPLATE", backgroundHandler.Result.ToString());
              View.AfterReportTableGroupOperation(args);
            }
            break;
        }
      })).OnFailed((OnFailedCommand) ((sender2, e2) =>
      {
        // The view is notified even on failure so it can leave its waiting state.
        SvodTasks.SaveAndShowSvodError(e2.Message, e2);
        View.AfterReportTableGroupOperation(args);
      })).OnProgress(new ProgressChangedEventHandler(OnProgress)));
    }

    /// <summary>
    /// Converts the Excel context to a DataSet, lets the model analyse it, and appends one new row
    /// per analysed row with fake saved and diction links. Each analysed column is written through
    /// ModifyReportRow so codes and groups are resolved as for typed input.
    /// </summary>
    private void TryPasteFromExcel(ExcelContext excelContext)
    {
      DataSet dataSet = ModelUtils.CreateDataSet(excelContext);
      SvodRelationalOutcome ds = null;
      BeginBackgroundCommand("Анализ данных...", BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(delegate(IBackgroundHandler bghandler, out object result, object[] parameters)
      {
        ds = SimpleModel.AnalyzeExcelData(bghandler, dataSet);
        if (ds != null && ds.Data != null && ds.Data.Tables.Count > 0)
        {
          DataTable groupTable = (DataTable) null;
          if (SimpleModel.TableDescription.GroupDictionLink.HasValue)
            groupTable = SimpleModel.GetGroupTable(bghandler, SidewallVisibleType.All);
          foreach (DataRow row1 in ds.Data.Tables[0].Rows)
          {
            DataRow row2 = SimpleModel.CreateReportRow(SvodConstants.GetFakeLink(), SvodConstants.GetFakeLink());
            foreach (DataColumn column in ds.Data.Tables[0].Columns)
              SimpleModel.ModifyReportRow(row2, column.ColumnName, row1[column], (DataTable) null, groupTable, (Dictionary<string, string>) null);
            row2.EndEdit();
          }
        }
        result = (object) null;
        return true;
      }), new object[0]).OnCompleted((OnCompletedCommand) ((s2, e2) =>
      {
        // Outcomes other than success change nothing. When analysis returned an object whose data
        // is missing or has no tables, its load message goes into the context, Pasted is set false
        // and the spreadsheet opens again. In every other successful case Pasted becomes true.
        if (e2 == CompleteState.Success)
        {
          if (ds != null)
          {
            if (ds.Data == null || ds.Data.Tables.Count == 0)
            {
              excelContext.PasteResultMessage = ds.LoadMessage;
              excelContext.Pasted = new bool?(false);
              View.OpenSpreadsheet(CreateModifyingContext("SPREADSHEET", (object) null));
              return;
            }
          }
          excelContext.Pasted = new bool?(true);
        }
      })).OnFailed((OnFailedCommand) ((s3, e3) => SvodTasks.SaveAndShowSvodError("Ошибка при анализе данных", e3))));
    }

    /// <summary>
    /// The interface method forwards to the base selection entry point, so outside callers start
    /// selections through the same path as this presenter's own handlers.
    /// </summary>
    void IBaseDictionaryPresenter.OnValuesSelecting(SelectingViewEventBaseArgs args) => base.OnValuesSelecting(args);
  }
}
