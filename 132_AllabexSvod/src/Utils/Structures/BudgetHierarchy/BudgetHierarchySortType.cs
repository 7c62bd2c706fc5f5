namespace Allabex.Svod.Utils.Structures.BudgetHierarchy
{
    /// <summary>
    /// The order of the nodes of a tree of budgets and organisations.
    /// </summary>
    public enum BudgetHierarchySortType
    {
        /// <summary>The order the consolidation keeps them in.</summary>
        BySvodOrder
    }
}
