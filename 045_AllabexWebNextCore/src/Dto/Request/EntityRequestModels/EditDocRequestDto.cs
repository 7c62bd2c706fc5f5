using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Core.Dto.Request.EntityRequestModels
{
    /// <summary>
    /// A record of an object to open for editing.
    /// </summary>
    public class EditDocRequestDto
    {
        public DocumentEditIdentifier identifier { get; set; }
    }
}
