/*
 * Request body that carries one AutomatIdentifier, bound from JSON under "identifier".
 */
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    public class AutomatIdentifierRequestDto
    {
        public AutomatIdentifier identifier { get; set; }
    }
}
