/*
 * Wraps one EcardIdentifier as this load request's only field.
 */
using Allabex.FileArchive.DomainObjects.OutcomeIdentifiers;
namespace Allabex.WebNext.FileArchive.Dto
{
    public class LoadEcardRequestDto
    {
        public EcardIdentifier identifier;
    }
}
