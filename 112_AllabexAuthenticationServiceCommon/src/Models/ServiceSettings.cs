namespace Allabex.AuthenticationService.Common.Models;

/// <summary>
/// Password policy the identity service applies to the accounts of the application.
/// </summary>
public class ServiceSettings
{
    public int MinPasswordLength { get; set; }

    /// <summary>
    /// Days a password lives; 0 means it does not expire.
    /// </summary>
    public int PasswordExpirationDays { get; set; }
}
