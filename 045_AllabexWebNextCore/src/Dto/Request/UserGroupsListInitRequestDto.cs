using System.ComponentModel.DataAnnotations;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Opening of the list of users and groups: the list request with the users' identifier (its mode).
    /// </summary>
    public class UserGroupsListInitRequestDto : ListInitBaseRequestDto
    {
        [Required]
        public UsersGroupsIdentifier identifier { get; set; }
    }
}
