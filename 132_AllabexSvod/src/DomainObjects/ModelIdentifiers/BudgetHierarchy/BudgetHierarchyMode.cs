namespace Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy
{
    /// <summary>
    /// What the tree of organisations and budgets shows: the whole tree, the tree without the
    /// outcomes (forms) of its nodes, or only its major parts (the budgets and their heads).
    /// </summary>
    public enum BudgetHierarchyMode
    {
        Full,
        WithoutOutcomes,
        MajorParts
    }
}
