namespace Allabex.Svod.Utils.Structures.BudgetHierarchy
{
    /// <summary>
    /// Which nodes a tree of budgets and organisations shows around the ones it is built for.
    /// </summary>
    public enum BudgetHierarchyShowMode
    {
        /// <summary>The nodes with their ancestors.</summary>
        Anchestors
    }
}
