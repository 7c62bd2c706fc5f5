namespace Allabex.AuthenticationService.Common.Enums;

/// <summary>
/// Outcome of a change of one user at the identity service.
/// </summary>
public enum UserUpdateStatus
{
    Success = 0,
    NotFound = 1,

    /// <summary>
    /// The name is held by another account.
    /// </summary>
    Reserved = 2,
    Error = 3
}
