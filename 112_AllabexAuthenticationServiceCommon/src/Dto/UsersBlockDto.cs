using Allabex.AuthenticationService.Common.Enums;

namespace Allabex.AuthenticationService.Common.Dto;

/// <summary>
/// Block (Blocked = true) or unblock of accounts: for good, for a time span, or from an expiration
/// date. Times are UTC.
/// </summary>
public class UsersBlockDto
{
    public string[] UserNames { get; set; }

    public BlockType BlockType { get; set; }

    public bool Blocked { get; set; }

    public DateTime? BlockBegin { get; set; }

    public DateTime? BlockEnd { get; set; }

    public static UsersBlockDto BlockPermanent(string[] userNames)
    {
        return new UsersBlockDto { UserNames = userNames, BlockType = BlockType.Permanent, Blocked = true };
    }

    /// <summary>
    /// Block for the duration from blockBegin; with no start given the block starts now.
    /// </summary>
    public static UsersBlockDto BlockTemporarily(string[] userNames, TimeSpan duration, DateTime? blockBegin)
    {
        var begin = blockBegin ?? DateTime.UtcNow;
        return new UsersBlockDto { UserNames = userNames, BlockType = BlockType.Temporary, Blocked = true, BlockBegin = begin, BlockEnd = begin + duration };
    }

    /// <summary>
    /// The accounts are blocked from the expiration date on.
    /// </summary>
    public static UsersBlockDto BlockExpiration(string[] userNames, DateTime expirationDate)
    {
        return new UsersBlockDto { UserNames = userNames, BlockType = BlockType.Expiration, Blocked = true, BlockBegin = expirationDate };
    }
}
