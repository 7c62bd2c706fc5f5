namespace Allabex.Core.WebNext.Models.Cache;

/// <summary>
/// Session storage that keeps its entries as text: a value is written out when it is put and read
/// back into a new object each time it is got, so the caller never shares the stored object.
/// </summary>
public interface ITextCacheStorage : ISessionStorage
{
}
