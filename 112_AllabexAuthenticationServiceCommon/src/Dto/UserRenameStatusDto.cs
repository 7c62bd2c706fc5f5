using Allabex.AuthenticationService.Common.Enums;

namespace Allabex.AuthenticationService.Common.Dto;

/// <summary>
/// Outcome of renaming one account.
/// </summary>
public class UserRenameStatusDto
{
    public string CurrentName { get; set; }

    public string NewName { get; set; }

    public UserUpdateStatus Status { get; set; }
}
