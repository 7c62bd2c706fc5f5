/*
 * Declares what a screen showing a report table's data must implement. It raises events for cell
 * and row analysis, editing, pasting, row and group deletion, group operations, saving column and
 * rand rights, and loading the sidewall and groups. It takes results back through After methods,
 * and several operations come in Before/After pairs, such as BeforeValidate and AfterValidate, or
 * BeforeGroupOperations and AfterGroupOperations. An implementing class must also provide the
 * members of IBaseSvodView, IDataActualizationView and ISelectedView.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// View of the report table screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportTableView : IBaseSvodView, IDataActualizationView, ISelectedView
    {
        /// <summary>
        /// CellAnalyze and CellCalcAnalyze share CellAnalyzeEventArgs, so one handler method can
        /// serve both.
        /// </summary>
        event ViewEventHandler<IReportTableView, CellAnalyzeEventArgs> CellAnalyze;
        event ViewEventHandler<IReportTableView, CellAnalyzeEventArgs> CellCalcAnalyze;
        event ViewEventHandler<IReportTableView, SidewallVisibleEventArgs> ChangeSidewallVisible;
        event ViewEventHandler<IReportTableView, ReportChangesStateEventArgs> ChangesStateRequest;
        event ViewEventHandler<IReportTableView, ClearReportTableColumnsEventArgs> CleanReportTableColumn;
        event ViewEventHandler<IReportTableView, CopyReportTableColumnsEventArgs> CopyColumn;
        event ViewEventHandler<IReportTableView, DeleteGroupEventArgs> DeleteGroup;
        event ViewEventHandler<IReportTableView, DeleteReportRowsEventArgs> DeleteReportRows;
        event ViewEventHandler<IReportTableView, ReportTableEditEventArgs> Edit;
        event ViewEventHandler<IReportTableView, ObjectGroupOperationEventArgs> GroupOperation;
        event ViewEventHandler<IReportTableView, SidewallGroupTableRequestEventArgs> GroupRequest;
        /// <summary>
        /// LoadColumnRights, LoadKS, LoadReportTableInfo and ReportAnalyze use plain EventArgs,
        /// while LoadKS2 uses ViewEventArgs. An implementing class must declare each event with
        /// exactly its stated argument type.
        /// </summary>
        event ViewEventHandler<IReportTableView, EventArgs> LoadColumnRights;
        event ViewEventHandler<IReportTableView, SidewallVisibleEventArgs> LoadGroup;
        event ViewEventHandler<IReportTableView, EventArgs> LoadKS;
        event ViewEventHandler<IReportTableView, ViewEventArgs> LoadKS2;
        event ViewEventHandler<IReportTableView, EventArgs> LoadReportTableInfo;
        event ViewEventHandler<IReportTableView, ModifyReportTableCellEventArgs> ModifyReportTableCell;
        event ViewEventHandler<IReportTableView, OpenUniDictEventArgs> OpenUniDict;
        event ViewEventHandler<IReportTableView, PasteCellsEventArgs> Paste;
        /// <summary>
        /// PrepareSelectCell is the only cell-selection event here. Its
        /// SelectReportTableCellEventArgs carries the column, the row index, the group table and
        /// the cell.
        /// </summary>
        event ViewEventHandler<IReportTableView, SelectReportTableCellEventArgs> PrepareSelectCell;
        event ViewEventHandler<IReportTableView, EventArgs> ReportAnalyze;
        event ViewEventHandler<IReportTableView, ReportReadOnlyStateEventArgs> ReportReadOnlyStateRequest;
        event ViewEventHandler<IReportTableView, ObjectGroupOperationEventArgs> ReportTableGroupOperation;
        event ViewEventHandler<IReportTableView, RowAnalyzeEventArgs> RowAnalyze;
        event ViewEventHandler<IReportTableView, SaveColumRightsEventArgs> SaveColumnRights;
        event ViewEventHandler<IReportTableView, SaveRandRightsEventArgs> SaveRandRights;
        event ViewEventHandler<IReportTableView, SharedTableOptionChangeEventArgs> SharedOptionChanged;
        event ViewEventHandler<IReportTableView, SidewallRequestEventArgs> SidewallRequest;
        event ViewEventHandler<IReportTableView, UniDictRequestEventArgs> UniDictRequest;

        /// <summary>
        /// Both tables are exposed as object, so consumers need a cast to use them as a specific
        /// table type.
        /// </summary>
        object FullSidewallTable { get; }
        object GroupDataTable { get; }
        /// <summary>
        /// IgnoreEditEvent is the only property here with a setter, so code outside the view can
        /// change it.
        /// </summary>
        bool IgnoreEditEvent { get; set; }

        void AfterChangeSidewallVisible(bool onShown);
        void AfterDeleteRows();
        void AfterGroupOperations();
        void AfterLoadCheckSums(bool value);
        /// <summary>
        /// AfterLoadColumnRights, AfterSaveColumnRights and AfterSaveRandRights return object,
        /// while the other After methods return void. The two save methods receive the
        /// SvodSaveResult of their save.
        /// </summary>
        object AfterLoadColumnRights(object columnRights);
        void AfterPaste();
        void AfterReportTableGroupOperation(ObjectGroupOperationEventArgs eventArgs);
        object AfterSaveColumnRights(SvodSaveResult columnPermissionsSaveResult);
        object AfterSaveRandRights(SvodSaveResult randPermissionsSaveResult);
        void AfterShowFakeTotalRows();
        void AfterValidate();
        void BeforeCalculateResults();
        void BeforeGroupOperations();
        void BeforeValidate();
        /// <summary>
        /// DoPaste receives the paste mode as object, the sidewall and data tables, and a
        /// dictionary of DataSets keyed by int.
        /// </summary>
        void DoPaste(object pasteMode, DataTable sidewallTable, DataTable dataTable, SerializableDictionary<int, DataSet> dictionariesForAutoValue);
        void EnterReadOnlyMode();
        void ExitReadOnlyMode();
        void InitializeRow(DataRow dataRow);
        void OpenSpreadsheet(object createModifyingContext);
        /// <summary>
        /// The filter maps string keys to object values, so values of any type can be placed in it.
        /// </summary>
        void SetFilter(Dictionary<string, object> newDictionarystringobject);
        void SetSharedOption(SharedTableOptionChangeEventArgs args);
        void ShowHtmlProtocol(string protocol, string text, bool value);
        /// <summary>
        /// The Try methods take no arguments and return void, so a caller learns nothing back about
        /// whether they acted.
        /// </summary>
        void TryAnalizeActiveCell();
        void TryAnalizeActiveRow();
        void TryAnalyzeActiveCellCalc();
        void TryDetalizeTableCellInSmeta();
        void TryPrintTable();
        void TryShowCellInfo();
        void TryShowTableInfo();
        void TryShowTableOpenInfo();
    }
}
