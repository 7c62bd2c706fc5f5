using System.Threading.Tasks;

namespace Allabex.WebNext.Core.Cache;

/// <summary>
/// Session storage that can also purge expired entries.
/// </summary>
public interface ICacheStorage : ISessionStorage, Allabex.Core.WebNext.Models.Cache.ICacheStorage
{
    /// <summary>
    /// Возвращает Task true, если элементы найдены и удалены и false, если их нет
    /// </summary>
    /// <returns></returns>
    Task<bool> ClearExpiredItemsAsync();
}
