using Allabex.Core.Views.Events;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Views.ViewStates.Selection;

namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// View of the report navigation screen as the older synchronous presenter (Presenters.Report.ReportNavigationPresenter)
    /// sees it: the same screen as <see cref="TaskList.IReportNavigationView"/>, its events raised with this view as sender,
    /// and the built navigation it is given back.
    /// </summary>
    public interface IReportNavigationView : TaskList.IReportNavigationView
    {
        new event ViewEventHandler<IReportNavigationView, InitializeReportNavigationEventArgs> BuildView;
        new event ViewEventHandler<IReportNavigationView, LoadBudgetsDictionaryEventArgs> LoadBudgetHistory;
        new event ViewEventHandler<IReportNavigationView, LoadGroupsTreeEventArgs> LoadGroupsTree;
        new event ViewEventHandler<IReportNavigationView, LoadBudgetTreeEventArgs> LoadTree;
        new event ViewEventHandler<IReportNavigationView, EditBaseDictionaryEntityArgs> OpenOrganization;
        new event ViewEventHandler<IReportNavigationView, OpenOrganizationRouteListEventArgs> OpenOrganizationRouteList;
        new event ViewEventHandler<IReportNavigationView, OpenSelectionEventArgs> OpenSelection;
        new event ViewEventHandler<IReportNavigationView, OpenTaskListEventArgs> OpenTaskList;

        /// <summary>Shows the built navigation: the profile settings, the budget history, the budget tree and the forms tree.</summary>
        void AfterBuildView(object profileSettings, object budgetHistoryList, object budgetTree, object formsTree);
    }
}
