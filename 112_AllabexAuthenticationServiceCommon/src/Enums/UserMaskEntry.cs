namespace Allabex.AuthenticationService.Common.Enums;

/// <summary>
/// Ways of entry allowed to a user; flags combine.
/// </summary>
[Flags]
public enum UserMaskEntry
{
    None = 0,
    Password = 1,
    Certificate = 2,
    Esia = 4
}
