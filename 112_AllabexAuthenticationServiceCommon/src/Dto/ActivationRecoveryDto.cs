namespace Allabex.AuthenticationService.Common.Dto;

/// <summary>
/// Who asks for a new activation or recovery e-mail, carried in the link of the e-mail.
/// </summary>
public class ActivationRecoveryDto
{
    public string ClientId { get; set; }

    public string UserName { get; set; }

    public string Email { get; set; }
}
