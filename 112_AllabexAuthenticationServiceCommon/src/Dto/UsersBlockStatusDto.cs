using Allabex.AuthenticationService.Common.Enums;

namespace Allabex.AuthenticationService.Common.Dto;

/// <summary>
/// Outcome of blocking or unblocking one account.
/// </summary>
public class UsersBlockStatusDto
{
    public string UserName { get; set; }

    public UserUpdateStatus Status { get; set; }
}
