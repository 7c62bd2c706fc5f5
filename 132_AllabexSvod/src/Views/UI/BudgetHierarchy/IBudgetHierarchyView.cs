using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.BudgetHierarchy
{
    /// <summary>
    /// View of the budget hierarchy screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IBudgetHierarchyView : IView
    {
        event ViewEventHandler<IBudgetHierarchyView, OpenBudgetHierarchyTreeEventArgs> LoadBudgetTree;
    }
}
