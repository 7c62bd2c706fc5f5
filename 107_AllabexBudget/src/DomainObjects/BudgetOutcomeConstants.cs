namespace Allabex.Budget.DomainObjects
{
    /// <summary>
    /// The codes of the budget outcomes the cache tree shows (each constant's value is its code,
    /// its attributes describe it); products derive their own sets from it.
    /// </summary>
    public class BudgetOutcomeConstants
    {
    }
}
