using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates.Selection
{
    /// <summary>
    /// The state the budget hierarchy selection view opens with.
    /// </summary>
    public class BudgetHierarchySelectionViewState : IViewState
    {
    }
}
