/*
 * Stores each user session in Redis under "usersession:" plus the client id, as plain UTF-8 JSON
 * of UserSession without type names. Each write sets the expiration timeout as the time to live,
 * so an entry lives that long from its last write; reads leave that time unchanged. Sessions read
 * back are pointed at this storage.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Allabex.CacheManagerProvider;
using Allabex.Core.Configuration;
using Allabex.WebNext.Core.Models.Cache;
using Newtonsoft.Json;
using StackExchange.Redis;

namespace Allabex.WebNext.Core.Cache
{
    /// <summary>
    /// User sessions in the NoSQL cache (Redis) named by the NoSqlCache setting, one entry per
    /// client id; an entry expires after the session expiration timeout from its last write.
    /// </summary>
    public class NoSqlUserSessionStorage : IUserSessionStorage
    {
        private readonly Lazy<ConnectionMultiplexer> m_connection;
        private readonly SessionExpirationSettings m_expirationSettings;

        public NoSqlUserSessionStorage(SessionExpirationSettings expirationSettings)
        {
            m_expirationSettings = expirationSettings;
            var configuration = NoSqlCacheConfiguration.Parse(CustomSettings.Config.NoSqlCache);
            // Redis is connected only at the first Database access; the one connection then serves
            // every call.
            m_connection = new Lazy<ConnectionMultiplexer>(() => ConnectionMultiplexer.Connect(configuration.Connection));
        }

        public NoSqlCacheType CacheType => NoSqlCacheType.Redis;

        private IDatabase Database => m_connection.Value.GetDatabase();

        /// <summary>
        /// Client id "abc" gives "usersession:abc"; the id keeps its case.
        /// </summary>
        private static RedisKey GetKey(string clientId) => $"usersession:{clientId}";

        public UserSession Get(string clientId) => GetAsync(clientId).GetAwaiter().GetResult();

        public void PutOrUpdate(string clientId, UserSession user) => PutOrUpdateAsync(clientId, user).GetAwaiter().GetResult();

        public void Remove(string clientId) => RemoveAsync(clientId).GetAwaiter().GetResult();

        public async Task<UserSession> GetAsync(string clientId)
        {
            var value = await Database.StringGetAsync(GetKey(clientId)).ConfigureAwait(false);
            // A missing or expired entry gives null.
            if (value.IsNull)
            {
                return null;
            }

            // Deserialized straight into UserSession; no type name is stored or needed.
            var userSession = JsonConvert.DeserializeObject<UserSession>(Encoding.UTF8.GetString((byte[])value));
            userSession.Storage = this;
            return userSession;
        }

        public async Task PutOrUpdateAsync(string clientId, UserSession user)
        {
            var timeout = m_expirationSettings.ExpirationSettings.ExpirationTimeout;
            var value = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(user));
            // A zero or negative timeout writes with no time to live; otherwise, with say 30
            // minutes, each write restarts the 30 minutes.
            if (timeout > TimeSpan.Zero)
                await Database.StringSetAsync(GetKey(clientId), value, timeout).ConfigureAwait(false);
            else
                await Database.StringSetAsync(GetKey(clientId), value).ConfigureAwait(false);
        }

        public async Task RemoveAsync(string clientId)
        {
            // Deleting a missing key does nothing.
            await Database.KeyDeleteAsync(GetKey(clientId)).ConfigureAwait(false);
        }
    }
}
