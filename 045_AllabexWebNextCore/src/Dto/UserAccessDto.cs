using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// A user's access as read: the objects' tree with the rights and the identifier it was read for.
    /// </summary>
    public class UserAccessDto
    {
        public CustomUserAccessOutcomeDto outcome { get; set; }

        public ObjSettingsIdentifier identifier { get; set; }
    }
}
