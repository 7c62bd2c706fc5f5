using Allabex.Core.Tree;

namespace Allabex.Svod.Views.ViewStates.Selection
{
    /// <summary>
    /// Data of the view's load budget tree request.
    /// </summary>
    public class LoadBudgetTreeEventArgs : EventArgs
    {
        public DateTime Date { get; set; }

        /// <summary>The tree of budgets and organisations loaded for <see cref="Date"/>.</summary>
        public ITree<Allabex.Svod.DomainObjects.Items.BudgetHierarchyItem> Tree { get; set; }
    }
}
