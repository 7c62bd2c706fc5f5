using Allabex.AuthenticationService.Common.Enums;

namespace Allabex.AuthenticationService.Common.Dto;

/// <summary>
/// Outcome of updating (or deleting) one account.
/// </summary>
public class UserUpdateStatusDto
{
    public string UserName { get; set; }

    public UserUpdateStatus Status { get; set; }
}
