namespace Allabex.AuthenticationService.Common.Dto;

/// <summary>
/// A password of an account, to check or to set.
/// </summary>
public class PasswordDto
{
    public string UserName { get; set; }

    public string Password { get; set; }
}
