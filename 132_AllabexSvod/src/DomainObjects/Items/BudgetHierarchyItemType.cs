namespace Allabex.Svod.DomainObjects.Items
{
    /// <summary>
    /// What a node of the tree of budgets and organisations stands for.
    /// </summary>
    public enum BudgetHierarchyItemType
    {
        Budget,

        Organization
    }
}
