using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// The state the budget hierarchy view opens with.
    /// </summary>
    public class BudgetHierarchyViewState : IViewState
    {
        public BudgetHierarchyViewState()
        {
        }

        public BudgetHierarchyViewState(int? linkHistory)
        {
            LinkHistory = linkHistory;
        }

        public object SelectedItems { get; set; }

        public int? LinkHistory { get; set; }
    }
}
