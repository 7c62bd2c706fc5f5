/*
 * Declares how the report navigation screen and its presenter talk to each other. The view raises
 * events to build itself, to load budget history, the budget, group and organization trees, and to
 * open an organization, its route list, a selection, the task list or the users list. Each event
 * carries its own typed argument object. The presenter then calls back members such as
 * AfterBuildView, ActivateNodeWithLink or ShowRouteList.
 */
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Tree;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.ViewStates.Selection;
using Allabex.Svod.Views.ViewStates;

namespace Allabex.Svod.Views.UI.Report.TaskList
{
    /// <summary>
    /// View of the report navigation screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportNavigationView : IView, IShowProtocol
    {
        event ViewEventHandler<IReportNavigationView, InitializeReportNavigationEventArgs> BuildView;
        event ViewEventHandler<IReportNavigationView, LoadBudgetsDictionaryEventArgs> LoadBudgetHistory;
        /// <summary>
        /// LoadBudgetTree and LoadTree share the LoadBudgetTreeEventArgs type, so a handler cannot
        /// tell them apart by argument type alone.
        /// </summary>
        event ViewEventHandler<IReportNavigationView, LoadBudgetTreeEventArgs> LoadBudgetTree;
        event ViewEventHandler<IReportNavigationView, LoadGroupsTreeEventArgs> LoadGroupsTree;
        event ViewEventHandler<IReportNavigationView, LoadOrganizationsDictionaryEventArgs> LoadOrganizations;
        event ViewEventHandler<IReportNavigationView, LoadBudgetTreeEventArgs> LoadTree;
        event ViewEventHandler<IReportNavigationView, EditBaseDictionaryEntityArgs> OpenOrganization;
        event ViewEventHandler<IReportNavigationView, OpenOrganizationRouteListEventArgs> OpenOrganizationRouteList;
        event ViewEventHandler<IReportNavigationView, OpenSelectionEventArgs> OpenSelection;
        event ViewEventHandler<IReportNavigationView, OpenTaskListEventArgs> OpenTaskList;
        event ViewEventHandler<IReportNavigationView, OpenUsersListEventArgs> OpenUsersList;

        /// <summary>
        /// Has a setter as well as a getter, so code outside the view can reset or raise this flag.
        /// </summary>
        bool IsTaskListParamsChanged { get; set; }
        ReportNavigationProfileSettings SettingsFromProfile { get; }

        void ActivateBudgetTree();
        /// <summary>
        /// All four arguments are typed object, so an implementation must cast each one to the type
        /// it works with.
        /// </summary>
        void AfterBuildView(object profileSettings, object budgetHistoryList, object budgetTree, object formsTree);
        void ActivateNodeWithLink(int nodeLink);
        void Animate(bool value, bool value2);
        object ClearAllFilters();
        void Freeze();
        List<string> GetCheckedNodesText();
        ReportFilterViewState GetFilterViewState();
        /// <summary>
        /// The organizations come as data rows keyed by an int.
        /// </summary>
        void TryCorrectionOrganizations(Dictionary<int, DataRow> dictOrganizations);
        void UnFreeze();

        /// <summary>Shows the approval sheet of an organisation.</summary>
        void ShowRouteList(Allabex.Svod.DomainObjects.RouteAgreementList list);
    }
}
