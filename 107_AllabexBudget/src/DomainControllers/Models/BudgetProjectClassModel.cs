using Allabex.Core.DomainObjects;

namespace Allabex.Budget.DomainControllers.Models
{
    /// <summary>
    /// The project class model of the budget applications, registered in place of the
    /// platform's <see cref="ProjectClassModel"/>.
    /// </summary>
    public class BudgetProjectClassModel : ProjectClassModel
    {
    }
}
