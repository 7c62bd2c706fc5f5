/*
 * Wraps one FileArchiveIdentifier as this load request's only field.
 */
using Allabex.FileArchive.DomainObjects.OutcomeIdentifiers;
namespace Allabex.WebNext.FileArchive.Dto
{
    public class LoadOutcomeRequestDto
    {
        public FileArchiveIdentifier identifier;
    }
}
