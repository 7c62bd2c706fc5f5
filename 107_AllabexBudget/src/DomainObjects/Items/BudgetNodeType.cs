namespace Allabex.Budget.DomainObjects.Items
{
    /// <summary>
    /// Kinds of the nodes of the budget hierarchy: a budget, or an account under its budget.
    /// </summary>
    public enum BudgetNodeType
    {
        Budget,
        Account
    }
}
