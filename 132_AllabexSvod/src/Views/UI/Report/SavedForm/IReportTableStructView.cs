/*
 * Declares what a screen that edits a report table's structure must implement. It raises events
 * for groups, the sidewall, columns, code mode and preview, and takes the results back through
 * methods that return object. Each event names this interface as its first type argument, so its
 * handlers are bound to this view type. An implementing class must also provide the members of
 * IListWithLocalDbView, IBaseSvodView and ISelectedView.
 */
using System;
using System.Data;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// View of the report table struct screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportTableStructView : IListWithLocalDbView, IBaseSvodView, ISelectedView
    {
        event ViewEventHandler<IReportTableStructView, ViewEventArgs> AddGroup;
        /// <summary>
        /// AddTableColumn carries its data in AddTableColumnEventArgs. Events typed with plain
        /// ViewEventArgs, such as AddGroup, ClearGroup and TryCreatePreview, pass no data of their
        /// own.
        /// </summary>
        event ViewEventHandler<IReportTableStructView, AddTableColumnEventArgs> AddTableColumn;
        event ViewEventHandler<IReportTableStructView, ViewEventArgs> ClearGroup;
        event ViewEventHandler<IReportTableStructView, ViewEventArgs> ClearSidewall;
        /// <summary>
        /// ColumnDown and ColumnUp share TableColumnMoveEventArgs, so one handler signature fits
        /// both directions.
        /// </summary>
        event ViewEventHandler<IReportTableStructView, TableColumnMoveEventArgs> ColumnDown;
        event ViewEventHandler<IReportTableStructView, TableColumnMoveEventArgs> ColumnUp;
        event ViewEventHandler<IReportTableStructView, ViewEventArgs> EnableSaveButton;
        event ViewEventHandler<IReportTableStructView, OpenUniDictDictionaryEventArgs> OpenUniDict;
        event ViewEventHandler<IReportTableStructView, SetTableGroupEventArgs> SetGroup;
        event ViewEventHandler<IReportTableStructView, SetTableSidewallEventArgs> SetSidewall;
        event ViewEventHandler<IReportTableStructView, SplitTableColumnsEventArgs> SplitColumn;
        event ViewEventHandler<IReportTableStructView, ViewEventArgs> SwitchToCompositeCode;
        event ViewEventHandler<IReportTableStructView, ViewEventArgs> SwitchToSingleCode;
        event ViewEventHandler<IReportTableStructView, ViewEventArgs> TryCreatePreview;
        event ViewEventHandler<IReportTableStructView, UniDictRequestEventArgs> UniDictRequest;

        /// <summary>
        /// SidewallDate is read-only here, so the view supplies it and other code only reads it.
        /// </summary>
        DateTime SidewallDate { get; }

        /// <summary>
        /// One overload takes a DataSet for the sidewall and the other takes nothing. Both return
        /// object, so a caller must cast the result before using it as a specific type.
        /// </summary>
        object AfterCreatePreview();
        object AfterCreatePreview(DataSet sidewallDs);
        object AfterSetGroup();
        object AfterSetSidewall();
    }
}
