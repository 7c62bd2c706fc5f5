namespace Allabex.Budget.EOD.Models
{
    /// <summary>
    /// The electronic document (EOD) of the budget applications, set at start-up as the
    /// document the exchange makes.
    /// </summary>
    public class BudgetEODDocument
    {
    }
}
