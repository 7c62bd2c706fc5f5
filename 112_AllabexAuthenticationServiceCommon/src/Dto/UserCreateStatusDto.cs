using Allabex.AuthenticationService.Common.Enums;

namespace Allabex.AuthenticationService.Common.Dto;

/// <summary>
/// Outcome of creating one account.
/// </summary>
public class UserCreateStatusDto
{
    public string UserName { get; set; }

    public UserUpdateStatus Status { get; set; }
}
