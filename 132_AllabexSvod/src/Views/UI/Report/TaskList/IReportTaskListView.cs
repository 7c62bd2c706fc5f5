using System.Collections.Generic;
using System.Data;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.Events.Report;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report;
using Allabex.Svod.Views.UI.Report.SavedForm;

namespace Allabex.Svod.Views.UI.Report.TaskList
{
    /// <summary>
    /// View of the report task list screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportTaskListView : IBaseSvodView, IBaseDictionaryView, IBaseImportView
    {
        event ViewEventHandler<IReportTaskListView, ActivateNavigationNodeEventArgs> ActivateNode;
        event ViewEventHandler<IReportTaskListView, ViewEventArgs> AfterListLoaded;
        event ViewEventHandler<IReportTaskListView, ViewEventArgs> ClearAllFilters;
        event ViewEventHandler<IReportTaskListView, CopyReportEventArgs> CopyReport;
        event ViewEventHandler<IReportTaskListView, DeleteDelayedReportEventArgs> DeleteDelayedReport;
        event ViewEventHandler<IReportTaskListView, EditCheckSumRuleEventArgs> EditKSRule;
        event ViewEventHandler<IReportTaskListView, GetSertificatesEventArgs> GetCertificates;
        event ViewEventHandler<IReportTaskListView, GetSignDataEventArgs> GetSignData;
        event ViewEventHandler<IReportTaskListView, ObjectGroupOperationEventArgs> GroupOperation;
        event ViewEventHandler<IReportTaskListView, LoadBudgetsDictionaryEventArgs> LoadBudgets;
        event ViewEventHandler<IReportTaskListView, LoadBudgetsDictionaryEventArgs> LoadFormTables;
        event ViewEventHandler<IReportTaskListView, LoadOrganizationsDictionaryEventArgs> LoadOrganizations;
        event ViewEventHandler<IReportTaskListView, LoadSavedFormRightsEventArgs> LoadSavedFormRights;
        event ViewEventHandler<IReportTaskListView, LoadStatusesRightsEventArgs> LoadStatusesRights;
        event ViewEventHandler<IReportTaskListView, OpenBatchExportEventArgs> OpenBatchExport;
        event ViewEventHandler<IReportTaskListView, ViewEventArgs> OpenCacheReports;
        event ViewEventHandler<IReportTaskListView, OpenDelayedReportEventArgs> OpenDelayedReport;
        event ViewEventHandler<IReportTaskListView, OpenExcelClientEventArgs> OpenExcelClient;
        event ViewEventHandler<IReportTaskListView, OpenReportEventArgs2> OpenReport2;
        event ViewEventHandler<IReportTaskListView, OpenReportReminderEventArgs> OpenReportReminder;
        event ViewEventHandler<IReportTaskListView, ReloadTaskListvEventArgs> ReloadTaskList;
        event ViewEventHandler<IReportTaskListView, SaveSignDataEventArgs> SaveSignData;
        event ViewEventHandler<IReportTaskListView, TaskListSavedFormEventArgs> SavedFormOperation;

        /// <summary>The user asked for an operation on the saved forms chosen in the list.</summary>
        event ViewEventHandler<IReportTaskListView, SavedFormsOperationEventArgs> ExecuteOperation;

        string ExcelClientPath { get; }
        bool IsFillingComboForms { get; set; }
        object Model { get; }
        object SelectedRecords { get; }
        bool ShowTextInBackgroundCommand { get; }

        void AfterGroupOperation();
        void AfterLoadCacheReports(DataTable reports);
        void BeforeGroupOperation();

        /// <summary>The rows of the list the user checked.</summary>
        List<DataRow> GetCheckedRows();

        /// <summary>The checked rows of the list; <paramref name="value"/> as the other lists of checked rows take it.</summary>
        List<DataRow> GetCheckedRows(bool value);

        /// <summary>Shows the screen of the work of kind <paramref name="workType"/> the view waits for.</summary>
        void ShowHideBackgroundWorkScreen(BackgroundWorkType workType);

        /// <summary>Shows the message <paramref name="message"/> under <paramref name="caption"/> in a box with the buttons and the icon given.</summary>
        void ShowMessageBox(string message, string caption, Allabex.Core.Utils.ChooseBoxButtons buttons, Allabex.Core.Utils.ChooseIcons icon);

        /// <summary>The sort and filter of the grid <paramref name="gridName"/> to apply again after a reload (null: none).</summary>
        Allabex.Core.Views.Objects.SortFilterChangedEventArgs GetLocalDBGridRefreshArguments(string gridName);

        /// <summary>The sort and filter the grid <paramref name="gridName"/> asks of the local data of <paramref name="model"/> (null: none).</summary>
        Allabex.Core.Views.Objects.SortFilterChangedEventArgs GetLocalDBSortFilterArgs(object model, string gridName);
        void OnOpenReportEvent();
        void ReloadCacheList();
        string SaveExcelClientData(DataTable dt, string excelClientFileName);
        void ShowWarningMessage(object warning);

        /// <summary>Shows the protocol of messages (or of reports) <paramref name="messages"/> under <paramref name="caption"/>.</summary>
        void ShowProtocol(string caption, System.Collections.IEnumerable messages);

        /// <summary>The view's command that creates reports (its title heads the protocol of the creation).</summary>
        TaskListCommandInfo CreateSavedForm { get; }

        /// <summary>Switches the saving of the list's reports to manual saving (or back).</summary>
        void EditManuallyCustomSave(bool value, bool value2);
    }
}
