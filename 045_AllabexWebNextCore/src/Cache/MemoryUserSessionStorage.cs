using System.Threading.Tasks;
using Allabex.CacheManagerProvider;

namespace Allabex.WebNext.Core.Cache
{
    /// <summary>
    /// User sessions in the memory of the process (SessionStorage "nosql" with a memory NoSqlCache):
    /// the web core's memory storage, holding this host's <see cref="UserSession"/>.
    /// </summary>
    public class MemoryUserSessionStorage : Allabex.Core.WebNext.Models.Cache.MemoryUserSessionStorage, IUserSessionStorage
    {
        public NoSqlCacheType CacheType => NoSqlCacheType.Memory;

        UserSession IUserSessionStorage.Get(string clientId) => (UserSession)Get(clientId);

        void IUserSessionStorage.PutOrUpdate(string clientId, UserSession user) => PutOrUpdate(clientId, user);

        async Task<UserSession> IUserSessionStorage.GetAsync(string clientId) => (UserSession)await GetAsync(clientId);

        Task IUserSessionStorage.PutOrUpdateAsync(string clientId, UserSession user) => PutOrUpdateAsync(clientId, user);
    }
}
