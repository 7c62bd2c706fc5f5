using Allabex.Core.DomainObjects.OutcomeIdentifiers.MacroIdentifiers;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Request of the search of documents: its identifier (the object and the conditions filled in).
    /// </summary>
    public class GetDocFilterIdentifierRequestDto
    {
        public GetDocFilterIdentifier identifier { get; set; }
    }
}
