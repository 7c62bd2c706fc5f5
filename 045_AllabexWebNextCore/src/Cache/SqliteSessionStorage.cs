/*
 * Keeps session values as rows of the session_core table in a SQLite database reached through
 * SqliteCache, one row per client id and lower-cased key, with the UTF-8 JSON in a blob and the
 * time of the last write in created. Every operation first has SqliteCache check the database with
 * the create statement, takes its command arguments, resolves a DbAccess for them, opens its own
 * connection and runs parameterized SQL. Reads do not look at created; expired rows go through
 * ClearExpiredItemsAsync, and reads in sliding mode move created forward.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.DbClient;
using Allabex.DbClient.Caching;
using Allabex.WebNext.Core.Models.Cache;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Cache
{
    /// <summary>
    /// Session storage in a local SQLite file (<see cref="SqliteCache"/>) keyed by client id and
    /// key; keys are compared lower-cased.
    /// </summary>
    public class SqliteSessionStorage : SqlSessionStorage
    {
        /// <summary>
        /// The unique index on (clientid, key) keeps one row per pair, which the upsert in
        /// InternalPutAsync relies on; {0} marks where the table's name goes.
        /// </summary>
        private static readonly string SQLITE_CREATE_STATEMENT_FORMAT =
            "CREATE TABLE IF NOT EXISTS {0} (id integer primary key autoincrement, clientid varchar(36), key varchar(36), obj blob, created DATETIME);\n" +
            "CREATE UNIQUE INDEX IF NOT EXISTS {0}_idx ON {0}(clientid, key);";

        private readonly DbAccessProvider m_dbAccessProvider;
        private readonly SqliteCache m_sqliteCache;

        public SqliteSessionStorage(SqlCacheSettings sqlCacheSettings, SessionExpirationSettings expirationSettings, DbAccessProvider dbAccessProvider, ILoggerFactory loggerFactory)
            : base(sqlCacheSettings, expirationSettings, loggerFactory)
        {
            m_dbAccessProvider = dbAccessProvider;
            // The helper gets the session table's name as its Id and the same settings as this
            // storage.
            m_sqliteCache = new SqliteCache(sqlCacheSettings, expirationSettings)
            {
                Id = SESSION_TABLENAME,
            };
        }

        protected override Task CheckDbParametersAsync(CancellationToken cancellationToken)
        {
            return m_sqliteCache.CheckSqliteParameters(SQLITE_CREATE_STATEMENT_FORMAT, Logger, cancellationToken);
        }

        protected override CommandArguments GetCommandArguments()
        {
            return m_sqliteCache.GetSqliteCommandArguments();
        }

        /// <summary>
        /// The subselect keeps the id of an existing row, so REPLACE overwrites that row.
        /// </summary>
        protected override async Task InternalPutAsync(CommandArguments arguments, DbConnection dbConnection, string clientId, string key, byte[] jsonObj, CancellationToken cancellationToken)
        {
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(arguments);

            var dbClientId = dbAccess.CreateParameter("clientId", clientId);
            // Lowered as in every other statement here, so "Filter" and "filter" name the same
            // row.
            var dbKey = dbAccess.CreateParameter("key", key.ToLowerInvariant());
            var dbObj = dbAccess.CreateParameter("obj", jsonObj);
            // Round-trip ISO 8601 text of the UTC time; written on every put, so an entry's age
            // counts from its last write.
            var dbCreated = dbAccess.CreateParameter("created", DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));

            // With no row yet the subselect yields NULL and SQLite hands out a new autoincrement
            // id; @clientId and @key each serve twice.
            await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, dbConnection, null, CommandType.Text,
                $"INSERT OR REPLACE INTO {SESSION_TABLENAME} (id, clientid, key, obj, created) VALUES ((SELECT id FROM {SESSION_TABLENAME} WHERE clientid=@clientId AND key=@key), @clientId, @key, @obj, @created)",
                cancellationToken, dbClientId, dbKey, dbObj, dbCreated).ConfigureAwait(false);
        }

        protected override async Task<T> InternalGetAsync<T>(string clientId, string key, Func<string, T> getter, CancellationToken cancellationToken = default)
        {
            // The database check runs on every read, as on every other operation.
            await CheckDbParametersAsync(cancellationToken).ConfigureAwait(false);
            var arguments = GetCommandArguments();
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(arguments);

            await using var dbConnection = await dbAccess.GetOpenConnectionAsync(arguments.ConnectionSettings, cancellationToken).ConfigureAwait(false);
            var dbClientId = dbAccess.CreateParameter("clientId", clientId);
            var dbKey = dbAccess.CreateParameter("key", key.ToLowerInvariant());

            // In sliding mode a read starts the entry's life again.
            if (SqlCacheSettings.ExpirationSettings.ExpirationMode == ExpirationMode.Sliding)
            {
                // Runs on the same connection before the SELECT and matches no row when there is
                // no entry.
                var dbCreated = dbAccess.CreateParameter("created", DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
                await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, dbConnection, null, CommandType.Text,
                    $"UPDATE {SESSION_TABLENAME} SET created=@created WHERE clientid=@clientId AND key=@key",
                    cancellationToken, dbCreated, dbClientId, dbKey).ConfigureAwait(false);
            }

            var column = await dbAccess.ExecuteScalarAsync(arguments.ConnectionSettings, dbConnection, null, CommandType.Text,
                $"SELECT obj FROM {SESSION_TABLENAME} WHERE clientid=@clientId AND key=@key",
                cancellationToken, dbClientId, dbKey).ConfigureAwait(false);
            // Anything but a byte array, such as the result of a SELECT that matched no row, gives
            // default, which is null since both callers ask for a reference type.
            return column is byte[] bytes ? getter(Encoding.UTF8.GetString(bytes)) : default;
        }

        /// <summary>
        /// Counts the row whatever its created time, and does not restart its life in sliding mode.
        /// </summary>
        public override async Task<bool> ContainsKeyAsync(string clientId, string key, CancellationToken cancellationToken = default)
        {
            await CheckDbParametersAsync(cancellationToken).ConfigureAwait(false);
            var arguments = GetCommandArguments();
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(arguments);

            var dbClientId = dbAccess.CreateParameter("clientId", clientId);
            var dbKey = dbAccess.CreateParameter("key", key.ToLowerInvariant());

            await using var dbConnection = await dbAccess.GetOpenConnectionAsync(arguments.ConnectionSettings, cancellationToken).ConfigureAwait(false);
            var count = await dbAccess.ExecuteScalarAsync(arguments.ConnectionSettings, dbConnection, null, CommandType.Text,
                $"SELECT count(*) FROM {SESSION_TABLENAME} WHERE clientid=@clientId AND key=@key",
                cancellationToken, dbClientId, dbKey).ConfigureAwait(false);
            // Convert.ToInt64 takes the count in whatever numeric type the scalar comes back as; 1
            // gives true, 0 false.
            return Convert.ToInt64(count) > 0;
        }

        public override async Task<bool> RemoveAsync(string clientId, string key, CancellationToken cancellationToken = default)
        {
            // A key rejected by this check throws ArgumentException before the database is checked
            // or opened.
            if (key.IsNullOrDBNullOrEmpty())
                throw new ArgumentException("key is null or empty");

            await CheckDbParametersAsync(cancellationToken).ConfigureAwait(false);
            var arguments = GetCommandArguments();
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(arguments);

            var dbClientId = dbAccess.CreateParameter("clientId", clientId);
            var dbKey = dbAccess.CreateParameter("key", key.ToLowerInvariant());

            await using var dbConnection = await dbAccess.GetOpenConnectionAsync(arguments.ConnectionSettings, cancellationToken).ConfigureAwait(false);
            var affectedRows = await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, dbConnection, null, CommandType.Text,
                $"DELETE FROM {SESSION_TABLENAME} WHERE clientid=@clientId AND key=@key",
                CancellationToken.None, dbClientId, dbKey).ConfigureAwait(false);
            // True when a row was deleted; false when none matched.
            return affectedRows > 0;
        }

        public override bool ClearExpiredItems() => ClearExpiredItemsAsync().GetAwaiter().GetResult();

        public override Task<bool> ClearExpiredItemsAsync()
        {
            // SqliteCache deletes the expired rows, given the same create statement and this
            // storage's logger.
            return m_sqliteCache.ClearSqliteExpiredItems(SQLITE_CREATE_STATEMENT_FORMAT, Logger);
        }
    }
}
