namespace Allabex.AuthenticationService.Common.Dto;

/// <summary>
/// Accounts to delete.
/// </summary>
public class UsersDeleteDto
{
    public List<BaseUserDto> Users { get; set; }
}
