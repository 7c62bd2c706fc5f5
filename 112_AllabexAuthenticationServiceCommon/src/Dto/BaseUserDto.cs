namespace Allabex.AuthenticationService.Common.Dto;

/// <summary>
/// An account named by its login, with a password where one is set.
/// </summary>
public class BaseUserDto
{
    public string UserName { get; set; }

    public string Password { get; set; }
}
