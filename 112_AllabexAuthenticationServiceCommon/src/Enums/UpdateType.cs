namespace Allabex.AuthenticationService.Common.Enums;

/// <summary>
/// What an update of users changes at the identity service.
/// </summary>
public enum UpdateType
{
    /// <summary>
    /// The user's data (name, contacts, state, certificate).
    /// </summary>
    UserData = 0,

    /// <summary>
    /// The users must change their password at the next login.
    /// </summary>
    PasswordChange = 1
}
