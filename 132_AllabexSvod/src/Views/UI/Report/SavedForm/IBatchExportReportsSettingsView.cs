using System.Data;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.BudgetHierarchy;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// View of the batch export reports settings screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IBatchExportReportsSettingsView : IView
    {
        event ViewEventHandler<IBatchExportReportsSettingsView, LoadBudgetHierarchyVersionEventArgs> LoadBudgetHierarchyVersion;

        void AfterLoadBudgetTree(DataTable versions, DataTable tree, int value);
    }
}
