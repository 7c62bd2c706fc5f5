namespace Allabex.Core.WebNext.Models.Cache;

/// <summary>
/// Session storage whose entries expire when they are not used for a while.
/// </summary>
public interface ICacheStorage : ISessionStorage
{
    /// <summary>
    /// Removes the expired entries; true when there were some.
    /// </summary>
    Task<bool> ClearExpiredItemsAsync();
}
