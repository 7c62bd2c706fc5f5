namespace Allabex.AuthenticationService.Common.Enums;

/// <summary>
/// Kind of a block of accounts.
/// </summary>
public enum BlockType
{
    Permanent = 0,

    /// <summary>
    /// For a time span from a start moment.
    /// </summary>
    Temporary = 1,

    /// <summary>
    /// The account expires at a date.
    /// </summary>
    Expiration = 2
}
