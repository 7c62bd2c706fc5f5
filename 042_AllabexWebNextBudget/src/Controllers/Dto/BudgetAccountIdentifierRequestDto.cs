/*
 * Request wrapper holding one BudgetAccountIdentifier in its identifier property, with no other
 * members or logic.
 */
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Identifier БС
    /// </summary>
    public class BudgetAccountIdentifierRequestDto
    {
        public BudgetAccountIdentifier identifier { get; set; }
    }
}
