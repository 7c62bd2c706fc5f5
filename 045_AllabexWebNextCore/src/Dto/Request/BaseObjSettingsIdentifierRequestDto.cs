using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// The objects' settings (the access) of a user to read.
    /// </summary>
    public class BaseObjSettingsIdentifierRequestDto
    {
        public ObjSettingsIdentifier identifier { get; set; }
    }
}
