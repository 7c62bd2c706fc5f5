namespace Allabex.AuthenticationService.Common.Enums;

/// <summary>
/// State of an account at the identity service.
/// </summary>
public enum States
{
    Normal = 0,
    Locked = 1
}
