using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.WebNext.Dto.Request;

/// <summary>
/// Request to change the signed data of records.
/// </summary>
public class SignIdentifierRequestDto
{
    public SignIdentifier identifier { get; set; }
}
