using System;
using System.Data.Common;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.DbClient.Caching;
using Allabex.WebNext.Core.Models.Cache;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Cache
{
    /// <summary>
    /// Session storage in one SQL table of the cache database: a row per client id and key, the
    /// value kept as UTF-8 JSON that carries its type. The database kinds supply the table, the
    /// connection and the statements.
    /// </summary>
    public abstract class SqlSessionStorage : ISessionStorage
    {
        /// <summary>
        /// Table of the session entries.
        /// </summary>
        protected const string SESSION_TABLENAME = "session_core";

        private static readonly JsonSerializerSettings s_serializerSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto
        };

        protected SqlSessionStorage(SqlCacheSettings sqlCacheSettings, SessionExpirationSettings expirationSettings, ILoggerFactory loggerFactory)
        {
            SqlCacheSettings = sqlCacheSettings;
            ExpirationSettings = expirationSettings;
            Logger = loggerFactory.CreateLogger(GetType());
        }

        /// <summary>
        /// Where the cache database is and how its entries expire.
        /// </summary>
        protected SqlCacheSettings SqlCacheSettings { get; }

        /// <summary>
        /// How sessions expire.
        /// </summary>
        protected SessionExpirationSettings ExpirationSettings { get; }

        protected ILogger Logger { get; }

        /// <summary>
        /// Makes sure the table exists.
        /// </summary>
        protected abstract Task CheckDbParametersAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Arguments of the commands on the cache database.
        /// </summary>
        protected abstract CommandArguments GetCommandArguments();

        /// <summary>
        /// Writes the value of the key on the given connection, replacing the one there was.
        /// </summary>
        protected abstract Task InternalPutAsync(CommandArguments arguments, DbConnection dbConnection, string clientId, string key, byte[] jsonObj, CancellationToken cancellationToken);

        /// <summary>
        /// Reads the JSON of the key and turns it into T with the getter; default(T) when there
        /// is no entry.
        /// </summary>
        protected abstract Task<T> InternalGetAsync<T>(string clientId, string key, Func<string, T> getter, CancellationToken cancellationToken = default);

        public abstract Task<bool> ContainsKeyAsync(string clientId, string key, CancellationToken cancellationToken = default);

        public abstract Task<bool> RemoveAsync(string clientId, string key, CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes the expired entries; true when some were deleted.
        /// </summary>
        public abstract bool ClearExpiredItems();

        /// <inheritdoc cref="ClearExpiredItems"/>
        public abstract Task<bool> ClearExpiredItemsAsync();

        public object Get(string clientId, string key) => GetAsync(clientId, key).GetAwaiter().GetResult();

        public T Get<T>(string clientId, string key) where T : class => GetAsync<T>(clientId, key).GetAwaiter().GetResult();

        public void Put(string clientId, string key, object obj) => PutAsync(clientId, key, obj).GetAwaiter().GetResult();

        public bool ContainsKey(string clientId, string key) => ContainsKeyAsync(clientId, key).GetAwaiter().GetResult();

        public bool Remove(string clientId, string key) => RemoveAsync(clientId, key).GetAwaiter().GetResult();

        public Task<object> GetAsync(string clientId, string key, CancellationToken cancellationToken = default)
        {
            return InternalGetAsync(clientId, key, json => JsonConvert.DeserializeObject(json, s_serializerSettings), cancellationToken);
        }

        public Task<T> GetAsync<T>(string clientId, string key, CancellationToken cancellationToken = default) where T : class
        {
            return InternalGetAsync(clientId, key, json => JsonConvert.DeserializeObject<T>(json, s_serializerSettings), cancellationToken);
        }

        /// <summary>
        /// Writes the value as JSON with its type, so that <see cref="Get(string, string)"/> gives
        /// back an object of the same type.
        /// </summary>
        public async Task PutAsync(string clientId, string key, object obj, CancellationToken cancellationToken = default)
        {
            await CheckDbParametersAsync(cancellationToken).ConfigureAwait(false);
            var arguments = GetCommandArguments();
            var jsonObj = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(obj, typeof(object), s_serializerSettings));

            var dbConnection = await DataProvider.GetOpenConnectionAsync(arguments.ConnectionSettings, cancellationToken).ConfigureAwait(false);
            await using (dbConnection)
            {
                await InternalPutAsync(arguments, dbConnection, clientId, key, jsonObj, cancellationToken).ConfigureAwait(false);
            }
        }
    }
}
