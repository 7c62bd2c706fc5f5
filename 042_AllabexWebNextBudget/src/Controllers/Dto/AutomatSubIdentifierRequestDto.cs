/*
 * Request body that carries one SubAutomatIdentifier, bound from JSON under "identifier".
 */
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    public class AutomatSubIdentifierRequestDto
    {
        public SubAutomatIdentifier identifier { get; set; }
    }
}
