using Allabex.AuthenticationService.Common.Enums;
using Allabex.AuthenticationService.Common.Models;

namespace Allabex.AuthenticationService.Common.Dto;

/// <summary>
/// Accounts to update, and what the update changes.
/// </summary>
public class UsersUpdateDto
{
    public UpdateType UpdateType { get; set; }

    public List<User> Users { get; set; }
}
