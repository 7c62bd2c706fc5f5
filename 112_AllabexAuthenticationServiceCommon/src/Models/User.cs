using Allabex.AuthenticationService.Common.Enums;

namespace Allabex.AuthenticationService.Common.Models;

/// <summary>
/// An account of the identity service.
/// </summary>
public class User
{
    public User(string userName)
    {
        UserName = userName;
    }

    public string UserName { get; set; }

    /// <summary>
    /// Plain password, given only when it is set.
    /// </summary>
    public string Password { get; set; }

    public string PasswordHash { get; set; }

    public string FirstName { get; set; }

    public string LastName { get; set; }

    public string PatronymicName { get; set; }

    public string Post { get; set; }

    public string PhoneNumber { get; set; }

    public string Email { get; set; }

    public States State { get; set; }

    public string CertIssuer { get; set; }

    public string CertSerial { get; set; }

    public string Note { get; set; }

    public bool TwoFactorEnabled { get; set; }

    /// <summary>
    /// Extra properties; null when the user has none.
    /// </summary>
    public UserProperties Properties { get; set; }
}
