using System.Data;
using Allabex.Core.Views.Events;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Selection
{
    /// <summary>
    /// View of the selection template screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISelectionTemplateView : IBaseDictionaryView
    {
        event AsyncViewEventHandler<ISelectionTemplateView, LoadBudgetHierarchyVersionEventArgs> LoadBudgetTreeAsync;

        void AfterLoadBudgetTree(DataTable versions, DataTable tree, int versionLink);
    }
}
