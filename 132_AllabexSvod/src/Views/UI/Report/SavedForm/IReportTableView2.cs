/*
 * Declares what a report table screen must implement, inheriting IView, ISelectedView and
 * IShowProtocol. Unlike IReportTableView, it does not inherit IBaseSvodView or
 * IDataActualizationView. Cell selection is split into three events for data, group and sidewall
 * cells. It has no rand-rights saving and no IgnoreEditEvent flag, and it adds BeforeAutoFill and
 * BeforeConsolidation. None of its events uses plain EventArgs; each uses ViewEventArgs or a
 * specific argument type.
 */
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
    /// View of the report table 2 screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportTableView2 : IView, ISelectedView, IShowProtocol
    {
        /// <summary>
        /// CellAnalyze and CellCalcAnalyze carry the same argument type, so a single handler
        /// signature covers both kinds of analysis.
        /// </summary>
        event ViewEventHandler<IReportTableView2, CellAnalyzeEventArgs> CellAnalyze;
        event ViewEventHandler<IReportTableView2, CellAnalyzeEventArgs> CellCalcAnalyze;
        event ViewEventHandler<IReportTableView2, SidewallVisibleEventArgs> ChangeSidewallVisible;
        event ViewEventHandler<IReportTableView2, ReportChangesStateEventArgs> ChangesStateRequest;
        event ViewEventHandler<IReportTableView2, ClearReportTableColumnsEventArgs> CleanReportTableColumn;
        event ViewEventHandler<IReportTableView2, CopyReportTableColumnsEventArgs> CopyColumn;
        event ViewEventHandler<IReportTableView2, DeleteGroupEventArgs> DeleteGroup;
        event ViewEventHandler<IReportTableView2, DeleteReportRowsEventArgs> DeleteReportRows;
        event ViewEventHandler<IReportTableView2, ReportTableEditEventArgs> Edit;
        event ViewEventHandler<IReportTableView2, ObjectGroupOperationEventArgs> GroupOperation;
        event ViewEventHandler<IReportTableView2, SidewallGroupTableRequestEventArgs> GroupRequest;
        event ViewEventHandler<IReportTableView2, ViewEventArgs> LoadColumnRights;
        event ViewEventHandler<IReportTableView2, SidewallVisibleEventArgs> LoadGroup;
        event ViewEventHandler<IReportTableView2, ViewEventArgs> LoadKS;
        event ViewEventHandler<IReportTableView2, ViewEventArgs> LoadReportTableInfo;
        event ViewEventHandler<IReportTableView2, ModifyReportTableCellEventArgs> ModifyReportTableCell;
        event ViewEventHandler<IReportTableView2, OpenUniDictEventArgs> OpenUniDict;
        event ViewEventHandler<IReportTableView2, PasteCellsEventArgs> Paste;
        /// <summary>
        /// The three selection events share SelectReportTableCellEventArgs.
        /// AfterPrepareGroupCellSelection and AfterPrepareSidewallCellSelection take that same type
        /// back, but no AfterPrepare method exists for data cells.
        /// </summary>
        event ViewEventHandler<IReportTableView2, SelectReportTableCellEventArgs> PrepareSelectDataCell;
        event ViewEventHandler<IReportTableView2, SelectReportTableCellEventArgs> PrepareSelectGroupCell;
        event ViewEventHandler<IReportTableView2, SelectReportTableCellEventArgs> PrepareSelectSidewallCell;
        event ViewEventHandler<IReportTableView2, ViewEventArgs> ReportAnalyze;
        event ViewEventHandler<IReportTableView2, ReportReadOnlyStateEventArgs> ReportReadOnlyStateRequest;
        event ViewEventHandler<IReportTableView2, ObjectGroupOperationEventArgs> ReportTableGroupOperation;
        event ViewEventHandler<IReportTableView2, RowAnalyzeEventArgs> RowAnalyze;
        /// <summary>
        /// SaveColumRightsEventArgs carries the rights as a DataTable plus a DenyMode typed as
        /// object. No event here saves rand rights.
        /// </summary>
        event ViewEventHandler<IReportTableView2, SaveColumRightsEventArgs> SaveColumnRights;
        event ViewEventHandler<IReportTableView2, SharedTableOptionChangeEventArgs> SharedOptionChanged;
        event ViewEventHandler<IReportTableView2, SidewallRequestEventArgs> SidewallRequest;
        event ViewEventHandler<IReportTableView2, UniDictRequestEventArgs> UniDictRequest;

        /// <summary>
        /// Both tables are typed as object, so a caller must cast them before using any table
        /// members.
        /// </summary>
        object FullSidewallTable { get; }
        object GroupDataTable { get; }

        void AfterChangeSidewallVisible(bool onShown);
        void AfterDeleteRows();
        void AfterGroupOperations();
        void AfterLoadCheckSums(bool value);
        /// <summary>
        /// Here AfterLoadColumnRights and AfterSaveColumnRights return void, so the caller gets
        /// nothing back from applying rights.
        /// </summary>
        void AfterLoadColumnRights(object columnRights);
        void AfterPaste();
        void AfterPrepareGroupCellSelection(SelectReportTableCellEventArgs args);
        void AfterPrepareSidewallCellSelection(SelectReportTableCellEventArgs args);
        /// <summary>
        /// AfterReportTableGroupOperation receives the same ObjectGroupOperationEventArgs type that
        /// ReportTableGroupOperation raises.
        /// </summary>
        void AfterReportTableGroupOperation(ObjectGroupOperationEventArgs newObjectGroupOperationEventArgs);
        void AfterSaveColumnRights(SvodSaveResult columnPermissionsSaveResult);
        void AfterShowFakeTotalRows();
        void AfterValidate();
        /// <summary>
        /// BeforeAutoFill and BeforeConsolidation have no After counterparts in this interface.
        /// </summary>
        void BeforeAutoFill();
        void BeforeCalculateResults();
        void BeforeConsolidation();
        void BeforeGroupOperations();
        void BeforeValidate();
        /// <summary>
        /// The sidewall arrives as object while the group data is a DataTable. The dictionaries are
        /// DataSets keyed by int.
        /// </summary>
        void DoPaste(object pasteMode, object sidewall, DataTable groupDataTable, SerializableDictionary<int, DataSet> dictionaries);
        void EnterReadOnlyMode();
        void ExitReadOnlyMode();
        void InitializeRow(DataRow row);
        /// <summary>
        /// The filter maps string keys to object values.
        /// </summary>
        void SetFilter(Dictionary<string, object> code);
        /// <summary>
        /// The Try methods take no arguments and return void, so the caller receives no result from
        /// them.
        /// </summary>
        void TryAnalizeActiveCell();
        void TryAnalizeActiveRow();
        void TryAnalyzeActiveCellCalc();
        void TryDetalizeTableCellInSmeta();
        void TryPrintTable();
        void TryShowCellInfo();
        void TryShowTableInfo();
        void TryShowTableOpenInfo();

        /// <summary>Takes the option another table of the report shares with it (the user changed it there).</summary>
        void SetSharedOption(SharedTableOptionChangeEventArgs args);
    }
}
