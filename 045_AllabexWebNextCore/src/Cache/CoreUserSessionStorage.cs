using System.Threading.Tasks;
using Allabex.CacheManagerProvider;

namespace Allabex.WebNext.Core.Cache
{
    /// <summary>
    /// The user session storage of a host built on the web core (Allabex.Core.WebNext) served under this
    /// host's interface, so this core's controllers work on the sessions that host opened: a session the
    /// web core opened is taken over the first time it is read, as this host's <see cref="UserSession"/>
    /// with the same values, and stored back in its place, so both cores read and write one session from then on.
    /// </summary>
    public class CoreUserSessionStorage : IUserSessionStorage
    {
        private readonly Allabex.Core.WebNext.Models.Cache.IUserSessionStorage m_storage;

        public CoreUserSessionStorage(Allabex.Core.WebNext.Models.Cache.IUserSessionStorage storage)
        {
            m_storage = storage;
        }

        /// <summary>
        /// The web core keeps its sessions in the memory of the process.
        /// </summary>
        public NoSqlCacheType CacheType => NoSqlCacheType.Memory;

        public UserSession Get(string clientId) => TakeOver(clientId, m_storage.Get(clientId));

        public void PutOrUpdate(string clientId, UserSession user) => m_storage.PutOrUpdate(clientId, user);

        public void Remove(string clientId) => m_storage.Remove(clientId);

        public async Task<UserSession> GetAsync(string clientId) => TakeOver(clientId, await m_storage.GetAsync(clientId));

        public Task PutOrUpdateAsync(string clientId, UserSession user) => m_storage.PutOrUpdateAsync(clientId, user);

        public Task RemoveAsync(string clientId) => m_storage.RemoveAsync(clientId);

        private UserSession TakeOver(string clientId, Allabex.Core.WebNext.Models.Core.UserSession session)
        {
            if (session == null)
            {
                return null;
            }

            if (session is not UserSession userSession)
            {
                userSession = new UserSession();
                foreach (var property in typeof(Allabex.Core.WebNext.Models.Core.UserSession).GetProperties())
                {
                    if (property.CanWrite)
                        property.SetValue(userSession, property.GetValue(session));
                }
                m_storage.PutOrUpdate(clientId, userSession);
            }

            userSession.Storage = this;
            return userSession;
        }
    }
}
