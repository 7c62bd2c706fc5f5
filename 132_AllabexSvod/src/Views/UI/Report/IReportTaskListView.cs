using System;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.Events.Report;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.SavedForm;

namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// View of the report task list screen as the older synchronous presenter (Presenters.Report.ReportTaskListPresenter)
    /// sees it: the same screen as <see cref="TaskList.IReportTaskListView"/>, its events raised with this view as sender,
    /// and the answers that presenter gives back to it (rights, operation results, certificates, sign data).
    /// </summary>
    public interface IReportTaskListView : TaskList.IReportTaskListView, IOpenEntity
    {
        new event ViewEventHandler<IReportTaskListView, ActivateNavigationNodeEventArgs> ActivateNode;
        new event ViewEventHandler<IReportTaskListView, ViewEventArgs> AfterListLoaded;
        new event ViewEventHandler<IReportTaskListView, ViewEventArgs> ClearAllFilters;
        new event ViewEventHandler<IReportTaskListView, CopyReportEventArgs> CopyReport;
        new event ViewEventHandler<IReportTaskListView, DeleteDelayedReportEventArgs> DeleteDelayedReport;
        new event ViewEventHandler<IReportTaskListView, EditCheckSumRuleEventArgs> EditKSRule;
        new event ViewEventHandler<IReportTaskListView, GetSertificatesEventArgs> GetCertificates;
        new event ViewEventHandler<IReportTaskListView, GetSignDataEventArgs> GetSignData;
        new event ViewEventHandler<IReportTaskListView, ObjectGroupOperationEventArgs> GroupOperation;
        new event ViewEventHandler<IReportTaskListView, LoadBudgetsDictionaryEventArgs> LoadBudgets;
        new event ViewEventHandler<IReportTaskListView, LoadBudgetsDictionaryEventArgs> LoadFormTables;
        new event ViewEventHandler<IReportTaskListView, LoadOrganizationsDictionaryEventArgs> LoadOrganizations;
        new event ViewEventHandler<IReportTaskListView, LoadSavedFormRightsEventArgs> LoadSavedFormRights;
        new event ViewEventHandler<IReportTaskListView, LoadStatusesRightsEventArgs> LoadStatusesRights;
        new event ViewEventHandler<IReportTaskListView, OpenBatchExportEventArgs> OpenBatchExport;
        new event ViewEventHandler<IReportTaskListView, ViewEventArgs> OpenCacheReports;
        new event ViewEventHandler<IReportTaskListView, OpenDelayedReportEventArgs> OpenDelayedReport;
        new event ViewEventHandler<IReportTaskListView, OpenExcelClientEventArgs> OpenExcelClient;
        new event ViewEventHandler<IReportTaskListView, OpenReportEventArgs2> OpenReport2;
        new event ViewEventHandler<IReportTaskListView, OpenReportReminderEventArgs> OpenReportReminder;
        new event ViewEventHandler<IReportTaskListView, ReloadTaskListvEventArgs> ReloadTaskList;
        new event ViewEventHandler<IReportTaskListView, SaveSignDataEventArgs> SaveSignData;
        new event ViewEventHandler<IReportTaskListView, TaskListSavedFormEventArgs> SavedFormOperation;

        /// <summary>The window handle the signing dialogs are owned by.</summary>
        IntPtr Handle { get; }

        /// <summary>Gives the view the rights on the saved forms the presenter loaded.</summary>
        void OnSavedFormRightsLoas(object presenter, object rights);

        /// <summary>Tells the view a saved-form operation succeeded, with its result and operation code.</summary>
        void OnSavedFormOperationSucess(object presenter, object result, string operationCode);

        /// <summary>Gives the view the certificates found for signing.</summary>
        void SetSertificats(object certificates);

        /// <summary>Gives the view the data to sign.</summary>
        void SetSignData(object data);
    }
}
