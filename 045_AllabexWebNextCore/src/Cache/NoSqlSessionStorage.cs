/*
 * Keeps session values in Redis, each under its own string key of client id and lower-cased key,
 * as UTF-8 JSON that names the value's type, so an untyped read rebuilds the same type. Writes set
 * the expiration timeout as the key's time to live, and in sliding mode a read that finds the
 * entry sets it again. The synchronous members block on the asynchronous ones.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.CacheManagerProvider;
using Allabex.Core.Configuration;
using Allabex.DbClient.Caching;
using Allabex.WebNext.Core.Models.Cache;
using Newtonsoft.Json;
using StackExchange.Redis;

namespace Allabex.WebNext.Core.Cache
{
    /// <summary>
    /// Session storage in the NoSQL cache (Redis) named by the NoSqlCache setting: an entry per
    /// client id and key, the value kept as JSON that carries its type; entries expire after the
    /// session expiration timeout.
    /// </summary>
    public class NoSqlSessionStorage : ISessionStorage
    {
        /// <summary>
        /// Auto writes a $type name wherever the runtime type differs from the declared one;
        /// PutAsync declares object, so objects and collections carry their type and the untyped
        /// GetAsync restores it.
        /// </summary>
        private static readonly JsonSerializerSettings s_serializerSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto
        };

        private readonly Lazy<ConnectionMultiplexer> m_connection;
        private readonly SessionExpirationSettings m_expirationSettings;

        public NoSqlSessionStorage(SessionExpirationSettings expirationSettings)
        {
            m_expirationSettings = expirationSettings;
            var configuration = NoSqlCacheConfiguration.Parse(CustomSettings.Config.NoSqlCache);
            // Redis is connected only at the first Database access, and that single connection
            // then serves every later call.
            m_connection = new Lazy<ConnectionMultiplexer>(() => ConnectionMultiplexer.Connect(configuration.Connection));
        }

        private IDatabase Database => m_connection.Value.GetDatabase();

        /// <summary>
        /// Client id "abc" and key "Filter" give "session:abc:filter", so keys differing only in
        /// case share an entry while the client id keeps its case.
        /// </summary>
        private static RedisKey GetKey(string clientId, string key) => $"session:{clientId}:{key.ToLowerInvariant()}";

        private TimeSpan? Expiry
        {
            get
            {
                var timeout = m_expirationSettings.ExpirationSettings.ExpirationTimeout;
                // Zero or negative means no time to live: entries stay until removed.
                return timeout > TimeSpan.Zero ? timeout : null;
            }
        }

        public object Get(string clientId, string key) => GetAsync(clientId, key).GetAwaiter().GetResult();

        public T Get<T>(string clientId, string key) where T : class => GetAsync<T>(clientId, key).GetAwaiter().GetResult();

        public void Put(string clientId, string key, object obj) => PutAsync(clientId, key, obj).GetAwaiter().GetResult();

        public bool ContainsKey(string clientId, string key) => ContainsKeyAsync(clientId, key).GetAwaiter().GetResult();

        public bool Remove(string clientId, string key) => RemoveAsync(clientId, key).GetAwaiter().GetResult();

        public async Task<object> GetAsync(string clientId, string key, CancellationToken cancellationToken = default)
        {
            var json = await ReadAsync(clientId, key).ConfigureAwait(false);
            // A missing or expired entry gives null.
            return json == null ? null : JsonConvert.DeserializeObject(json, s_serializerSettings);
        }

        public async Task<T> GetAsync<T>(string clientId, string key, CancellationToken cancellationToken = default) where T : class
        {
            var json = await ReadAsync(clientId, key).ConfigureAwait(false);
            return json == null ? null : JsonConvert.DeserializeObject<T>(json, s_serializerSettings);
        }

        public async Task PutAsync(string clientId, string key, object obj, CancellationToken cancellationToken = default)
        {
            var json = JsonConvert.SerializeObject(obj, typeof(object), s_serializerSettings);
            var expiry = Expiry;
            // The write replaces any earlier value; with a 20-minute timeout the entry vanishes 20
            // minutes later unless a sliding read restarts it.
            if (expiry.HasValue)
                await Database.StringSetAsync(GetKey(clientId, key), Encoding.UTF8.GetBytes(json), expiry.Value).ConfigureAwait(false);
            else
                await Database.StringSetAsync(GetKey(clientId, key), Encoding.UTF8.GetBytes(json)).ConfigureAwait(false);
        }

        public async Task<bool> ContainsKeyAsync(string clientId, string key, CancellationToken cancellationToken = default)
        {
            // Only tests presence; unlike a read it does not restart the entry's life.
            return await Database.KeyExistsAsync(GetKey(clientId, key)).ConfigureAwait(false);
        }

        public async Task<bool> RemoveAsync(string clientId, string key, CancellationToken cancellationToken = default)
        {
            return await Database.KeyDeleteAsync(GetKey(clientId, key)).ConfigureAwait(false);
        }

        /// <summary>
        /// Reads the JSON of the entry; in sliding mode the read starts the entry's life again.
        /// </summary>
        private async Task<string> ReadAsync(string clientId, string key)
        {
            var redisKey = GetKey(clientId, key);
            var value = await Database.StringGetAsync(redisKey).ConfigureAwait(false);
            if (value.IsNull)
            {
                return null;
            }

            // With no timeout there is no life to restart. The read and the refresh are two calls,
            // so an entry that expires between them is still returned.
            if (m_expirationSettings.ExpirationSettings.ExpirationMode == ExpirationMode.Sliding && Expiry != null)
            {
                await Database.KeyExpireAsync(redisKey, Expiry).ConfigureAwait(false);
            }

            // PutAsync stored UTF-8 bytes, so they are decoded the same way.
            return Encoding.UTF8.GetString((byte[])value);
        }
    }
}
