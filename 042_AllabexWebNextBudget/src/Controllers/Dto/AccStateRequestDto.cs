/*
 * Request body whose only member carries an AccStateEditIdentifier named identifier.
 */
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;



namespace Allabex.WebNext.Budget.Controllers.Dto;

public class AccStateRequestDto
{
    public AccStateEditIdentifier identifier { get; set; }
}
