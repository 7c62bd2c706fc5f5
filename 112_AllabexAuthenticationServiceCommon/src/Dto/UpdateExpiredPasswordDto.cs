namespace Allabex.AuthenticationService.Common.Dto;

/// <summary>
/// New password for an expired one, with the code the identity service gave for the change.
/// </summary>
public class UpdateExpiredPasswordDto
{
    public UpdateExpiredPasswordDto(string code, string password)
    {
        Code = code;
        Password = password;
    }

    public string Code { get; set; }

    public string Password { get; set; }
}
