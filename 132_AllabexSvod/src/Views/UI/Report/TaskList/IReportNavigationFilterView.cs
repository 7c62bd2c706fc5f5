using System;
using System.Data;
using Allabex.Core.Views.Events;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Report.TaskList
{
    /// <summary>
    /// View of the report navigation filter screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportNavigationFilterView : IBaseDictionaryView
    {
        event AsyncViewEventHandler<IReportNavigationFilterView, LoadBudgetHierarchyVersionEventArgs> LoadBudgetTreeAsync;
        event AsyncViewEventHandler<IReportNavigationFilterView, EventArgs> LoadFormsAsync;

        void AfterLoadBudgetTree(object versions, DataTable tree, int versionLink);
        void AfterLoadForms(object dt);
    }
}
