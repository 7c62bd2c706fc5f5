namespace Allabex.AuthenticationService.Common.Dto;

/// <summary>
/// Accounts to rename.
/// </summary>
public class UsersRenameDto
{
    public List<RenameDto> Users { get; set; }
}
