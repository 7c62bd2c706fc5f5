/*
 * Request wrapper whose only member is a PrimaryImageIdentifier exposed as identifier.
 */
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    public class PrimaryImageIdentifierRequestDto
    {
        public PrimaryImageIdentifier identifier { get; set; }
    }
}
