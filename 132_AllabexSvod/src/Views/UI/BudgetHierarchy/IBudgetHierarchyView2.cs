/*
 * Declares the contract of the budget hierarchy version screen, which joins the export, import,
 * svod and data actualization views. It raises plain events for versions, organizations, users and
 * the Bars export tests. The presenter reports a loaded version back through AfterLoadVersion.
 */
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.BudgetHierarchy
{
    /// <summary>
    /// View of the budget hierarchy 2 screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IBudgetHierarchyView2 : IBaseExportView, IBaseImportView, IBaseSvodView, IDataActualizationView
    {
        /// <summary>
        /// AutoBuild and LoadBudgetHierarchyVersion share one argument type, so both carry a
        /// version link and a date.
        /// </summary>
        event ViewEventHandler<IBudgetHierarchyView2, LoadBudgetHierarchyVersionEventArgs> AutoBuild;
        event ViewEventHandler<IBudgetHierarchyView2, CopyBudgetHierarchyVersionEventArgs> CopyVersion;
        event ViewEventHandler<IBudgetHierarchyView2, ExportBudgetTreeNodesEventArgs> ExportBudgetTreeNodes;
        event ViewEventHandler<IBudgetHierarchyView2, LoadBudgetHierarchyVersionEventArgs> LoadBudgetHierarchyVersion;
        event ViewEventHandler<IBudgetHierarchyView2, LoadExcelDataEventArgs> LoadExcelData;
        event ViewEventHandler<IBudgetHierarchyView2, LoadBudgetsDictionaryEventArgs> LoadOrgTypes;
        event ViewEventHandler<IBudgetHierarchyView2, LoadOrganizationsDictionaryEventArgs> LoadOrganizations;
        event ViewEventHandler<IBudgetHierarchyView2, OpenBaseDictionaryEventArgs> OpenBudgetView;
        event ViewEventHandler<IBudgetHierarchyView2, EditBaseDictionaryEntityArgs> OpenOrganization;
        event ViewEventHandler<IBudgetHierarchyView2, OpenOrganizationsDictionaryEventArgs> OpenOrganizationsView;
        event ViewEventHandler<IBudgetHierarchyView2, OpenUsersListEventArgs> OpenUsersList;
        event ViewEventHandler<IBudgetHierarchyView2, SaveOrganizationEventArgs> SaveOrganizations;
        /// <summary>
        /// The test and the view of the Bars export use the same empty argument type; only the
        /// event that is raised tells them apart.
        /// </summary>
        event ViewEventHandler<IBudgetHierarchyView2, TestExportToBarsEventArgs> TestExportToBars;
        event ViewEventHandler<IBudgetHierarchyView2, TestExportToBarsEventArgs> ViewExportToBars;

        /// <summary>
        /// Takes the link and date of the loaded version, the same pair that
        /// LoadBudgetHierarchyVersionEventArgs carries.
        /// </summary>
        void AfterLoadVersion(int versionLink, DateTime date);
    }
}
