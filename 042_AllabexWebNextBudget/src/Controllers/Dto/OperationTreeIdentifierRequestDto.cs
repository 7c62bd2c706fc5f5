/*
 * Request wrapper whose only member is an OperationTreeIdentifier exposed as identifier.
 */
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    public class OperationTreeIdentifierRequestDto
    {
        public OperationTreeIdentifier identifier { get; set; }
    }
}
