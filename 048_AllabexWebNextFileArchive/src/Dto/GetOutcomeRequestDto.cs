/*
 * Wraps one FileArchiveOutcome object as this request's only field.
 */
using Allabex.FileArchive.DomainObjects;
namespace Allabex.WebNext.FileArchive.Dto
{
    public class GetOutcomeRequestDto
    {
        public FileArchiveOutcome outcome;
    }
}
