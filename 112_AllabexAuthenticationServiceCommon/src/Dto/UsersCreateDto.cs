using Allabex.AuthenticationService.Common.Models;

namespace Allabex.AuthenticationService.Common.Dto;

/// <summary>
/// Accounts to create; Activate makes them usable at once (they come with a password).
/// </summary>
public class UsersCreateDto
{
    public bool Activate { get; set; }

    public List<User> Users { get; set; }
}
