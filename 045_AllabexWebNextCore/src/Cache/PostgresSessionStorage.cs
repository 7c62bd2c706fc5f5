/*
 * Stores per-client session and cache entries in a PostgreSQL table, with one row per (clientid,
 * key) pair that holds the serialized object as bytes and a created timestamp. Reads, existence
 * checks, removals and expiry cleanup first run a table check, which creates the table and its
 * unique index when missing or otherwise widens an undersized clientid column. Each of these calls
 * then resolves a db access object from the shared command arguments and opens its own connection.
 * Writes replace a row by deleting and then inserting, and reads refresh the timestamp in sliding
 * mode. Every key is lower-cased, so key case is ignored.
 */
using Allabex.Core.Data;
using Allabex.Core.Exceptions;
using Allabex.DbClient;
using Allabex.DbClient.Caching;
using Allabex.DbClient.Interfaces;
using Allabex.WebNext.Core.Models.Cache;
using Allabex.Utilities;

using Microsoft.Extensions.Logging;

using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.Cache
{
    public class PostgresSessionStorage : SqlSessionStorage
    {
        /// <summary>
        /// Turns the shared command arguments into the db access object that creates parameters and
        /// runs commands; every method resolves it again from the arguments rather than keeping
        /// one.
        /// </summary>
        private readonly DbAccessProvider m_dbAccessProvider;
        /// <summary>
        /// Built on the first call to GetPostgresCommandArguments and reused afterwards, so every
        /// command shares the connection settings taken from SqlCacheSettings at that moment.
        /// </summary>
        private Lazy<CommandArguments> m_postgresArguments;

        /// <summary>
        /// Both {0} placeholders take SESSION_TABLENAME, which names the table and, with an "_idx"
        /// suffix, its index. UNLOGGED skips PostgreSQL's write-ahead log, so rows are faster to
        /// write but the table is emptied after a crash. The unique index on (clientid, key) allows
        /// at most one row per pair.
        /// </summary>
        private static readonly string POSTGRES_CREATE_STATEMENT_FORMAT =
            "CREATE UNLOGGED TABLE IF NOT EXISTS {0} (id serial, clientid varchar(36), key varchar(36), obj bytea, created timestamp);\n" +
            "CREATE UNIQUE INDEX IF NOT EXISTS {0}_idx ON {0}(clientid, key);";

        /// <summary>
        /// Rows whose created time, read as UTC, is at or before the cutoff in {1} are deleted; the
        /// format is handed unfilled to SqlCacheManager.InternalClearExpiredItems.
        /// </summary>
        private static readonly string POSTGRES_CLEAR_EXPIRED_FORMAT =
            "DELETE FROM {0} WHERE created::timestamptz at time zone 'UTC' <= '{1}'";

        public PostgresSessionStorage(SqlCacheSettings sqlCacheSettings, SessionExpirationSettings expirationSettings, DbAccessProvider dbAccessProvider, ILoggerFactory loggerFactory)
            : base(sqlCacheSettings, expirationSettings, loggerFactory)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        /// <summary>
        /// Runs before each read, existence check and removal, so the table is checked (and created
        /// if needed) on every such call rather than once at startup.
        /// </summary>
        protected override async Task CheckDbParametersAsync(CancellationToken cancellationToken)
        {
            await CheckPostgresParameters(POSTGRES_CREATE_STATEMENT_FORMAT, cancellationToken).ConfigureAwait(false);
        }

        protected override CommandArguments GetCommandArguments()
        {
            return GetPostgresCommandArguments();
        }

        /// <summary>
        /// The CommandArguments object is created outside the lambda, so the Lazy only hands back
        /// that instance; once m_postgresArguments is set, later calls skip construction and return
        /// the same object.
        /// </summary>
        private CommandArguments GetPostgresCommandArguments()
        {
            if (m_postgresArguments is null)
            {
                CommandArguments cachedArgs = new(SqlCacheSettings.ConnectionSettings);
                m_postgresArguments = new Lazy<CommandArguments>(() => cachedArgs, LazyThreadSafetyMode.PublicationOnly);
            }

            return m_postgresArguments.Value;
        }

        /// <summary>
        /// Opens a connection of its own, which is disposed at the end, to create the table when it
        /// does not exist or to check the clientid column width when it does. Database errors
        /// become a SoftException that names the table; other exceptions propagate unchanged.
        /// </summary>
        private async Task CheckPostgresParameters(string postgresCreateStatement, CancellationToken cancellationToken = default)
        {
            var arguments = GetPostgresCommandArguments();

            try
            {
                var dbAccess = m_dbAccessProvider.ResolveDbAccess(arguments);

                var dbConnection = await dbAccess.GetOpenConnectionAsync(arguments.ConnectionSettings, cancellationToken);
                await using (dbConnection)
                {
                    // A freshly created table already has clientid as varchar(36), so the width
                    // check is needed only for an existing table.
                    if (await DbUtilities.TableExistsAsync(dbAccess, arguments.ConnectionSettings, dbConnection, SESSION_TABLENAME, cancellationToken) == false)
                    {
                        await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, dbConnection, null, CommandType.Text, string.Format(postgresCreateStatement, SESSION_TABLENAME), cancellationToken).ConfigureAwait(false);
                    }
                    else
                    {
                        await CheckPostgresClientIdFormat(arguments, dbConnection).ConfigureAwait(false);
                    }
                }
            }
            catch (DbException e)
            {
                throw new SoftException(string.Format(LocalizableResources.PostgresSessionStorage_CheckPostgresParameters_Ошибка_при_создании_postgres_базы_кэша__0_, SESSION_TABLENAME), e);
            }
        }

        /// <summary>
        /// PostgreSQL reports a varchar(n) column's atttypmod as n + 4, so varchar(36) reads as 40.
        /// Example: an old varchar(32) column gives 36, which is below 40, so the column is altered
        /// to varchar(36). A varchar(36) or wider column gives 40 or more and is left alone. Any
        /// failure, including a missing column, is wrapped in a SoftException.
        /// </summary>
        private async Task CheckPostgresClientIdFormat(CommandArguments arguments, DbConnection dbConnection)
        {
            var clientIdColumnSizeAsInt = default(int);

            try
            {
                var dbAccess = m_dbAccessProvider.ResolveDbAccess(arguments);

                var clientIdColumnSize = await dbAccess.ExecuteScalarAsync(arguments.ConnectionSettings, dbConnection, null, CommandType.Text, "SELECT atttypmod FROM pg_attribute WHERE attrelid = '" + SESSION_TABLENAME + "'::regclass AND attname = 'clientid'").ConfigureAwait(false);

                // When the query returns no row or a value that is not an int, the width check is
                // skipped and the column is not altered.
                if (clientIdColumnSize is int result)
                {
                    clientIdColumnSizeAsInt = result;
                }

                if (clientIdColumnSize is int)
                {
                    if (clientIdColumnSizeAsInt < 40)
                    {
                        await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, dbConnection, CommandType.Text, "ALTER TABLE " + SESSION_TABLENAME + " ALTER COLUMN clientid TYPE varchar(36)").ConfigureAwait(false);
                    }
                }
            }
            catch (Exception e)
            {
                throw new SoftException(string.Format(LocalizableResources.PostgresSessionStorage_CheckPostgresClientIdFormat_Ошибка_при_обновлении_колонки_clientid_postgres_базы_кэша__0_, SESSION_TABLENAME), e);
            }
        }

        /// <summary>
        /// Replaces any stored value for the pair and stamps it with the current UTC time, which is
        /// what expiry and sliding refresh compare against. It uses the connection supplied by the
        /// caller and runs no table check of its own.
        /// </summary>
        protected override async Task InternalPutAsync(CommandArguments arguments, DbConnection dbConnection, string clientId, string key, byte[] jsonObj, CancellationToken cancellationToken)
        {
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(arguments);

            DbParameter dbClientId = dbAccess.CreateParameter("clientId", clientId);
            DbParameter dbObj = dbAccess.CreateParameter("obj", jsonObj);
            // Lower-casing here, as in Get, ContainsKey and Remove, makes "Foo" and "foo" address
            // the same row.
            DbParameter dbKey = dbAccess.CreateParameter("key", key.ToLowerInvariant());
            var dbCreated = dbAccess.CreateParameter("created", DateTime.UtcNow);

            // The delete must come first: inserting a second row for the same (clientid, key)
            // would violate the unique index from the create statement. The clientId and key
            // parameters are reused by the insert below.
            await dbAccess.ExecuteNonQueryAsync(
                customConnectionSettings: arguments.ConnectionSettings,
                dbConnection: dbConnection,
                commandType: CommandType.Text,
                commandText: $"DELETE FROM {SESSION_TABLENAME} WHERE clientid=@{dbClientId.ParameterName} AND key=@{dbKey.ParameterName}",
                cancellationToken: cancellationToken,
                parameters: new[] { dbClientId, dbKey })
                .ConfigureAwait(false);

            await dbAccess.ExecuteNonQueryAsync(
                customConnectionSettings: arguments.ConnectionSettings,
                dbConnection: dbConnection,
                commandType: CommandType.Text,
                commandText: $"INSERT INTO {SESSION_TABLENAME} (clientid, key, obj, created) VALUES (@{dbClientId.ParameterName}, @{dbKey.ParameterName}, @{dbObj.ParameterName}, @{dbCreated.ParameterName})",
                cancellationToken: cancellationToken,
                parameters: new[] { dbClientId, dbKey, dbObj, dbCreated })
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Returns default(T) when no row matches. Otherwise it decodes the stored bytes as UTF-8
        /// and passes the text to getter, which does the deserialization.
        /// </summary>
        protected override async Task<T> InternalGetAsync<T>(string clientId, string key, Func<string, T> getter, CancellationToken cancellationToken = default)
        {
            // Ensures the table exists before the UPDATE and SELECT below, so a first read against
            // an empty database returns default instead of failing.
            await CheckDbParametersAsync(cancellationToken).ConfigureAwait(false);
            var arguments = GetCommandArguments();

            var dbAccess = m_dbAccessProvider.ResolveDbAccess(arguments);

            var dbConnection = await dbAccess.GetOpenConnectionAsync(arguments.ConnectionSettings, cancellationToken).ConfigureAwait(false);
            await using (dbConnection)
            {
                DbParameter dbClientId = dbAccess.CreateParameter("clientId", clientId);
                DbParameter dbKey = dbAccess.CreateParameter("key", key.ToLowerInvariant());
                var dbCreated = dbAccess.CreateParameter("created", DateTime.UtcNow);

                var expirationSettings = SqlCacheSettings.ExpirationSettings;
                // In sliding mode a read moves the row's created time to now, which pushes its
                // expiry forward. The update runs before the select and affects no rows when the
                // key is absent.
                if (expirationSettings.ExpirationMode == ExpirationMode.Sliding)
                {
                    await dbAccess.ExecuteNonQueryAsync(
                        customConnectionSettings: arguments.ConnectionSettings,
                        dbConnection: dbConnection,
                        commandType: CommandType.Text,
                        commandText: $"UPDATE {SESSION_TABLENAME} SET created=@{dbCreated.ParameterName} WHERE clientid=@{dbClientId.ParameterName} AND key=@{dbKey.ParameterName}",
                        cancellationToken: cancellationToken,
                        parameters: new[] { dbClientId, dbCreated, dbKey })
                        .ConfigureAwait(false);
                }

                var column = await dbAccess.ExecuteScalarAsync(
                    customConnectionSettings: arguments.ConnectionSettings,
                    dbConnection: dbConnection,
                    dbTransaction: null,
                    commandType: CommandType.Text,
                    commandText: $"SELECT obj FROM {SESSION_TABLENAME} WHERE clientid=@{dbClientId.ParameterName} AND key=@{dbKey.ParameterName}",
                    cancellationToken: cancellationToken,
                    parameters: new[] { dbClientId, dbKey })
                    .ConfigureAwait(false);
                // A missing row makes the scalar null and returns default without calling getter.
                return column is null ? default : getter(Encoding.UTF8.GetString((byte[])column));
            }
        }

        /// <summary>
        /// Answers from a single EXISTS query and does not refresh the created time, even in
        /// sliding mode.
        /// </summary>
        public override async Task<bool> ContainsKeyAsync(string clientId, string key, CancellationToken cancellationToken = default)
        {
            await CheckDbParametersAsync(cancellationToken).ConfigureAwait(false);
            var arguments = GetCommandArguments();

            var dbAccess = m_dbAccessProvider.ResolveDbAccess(arguments);

            // Parameter names are given here without "@", as in Put and Get; the SQL text adds
            // it.
            DbParameter dbClientId = dbAccess.CreateParameter("clientId", clientId);
            DbParameter dbKey = dbAccess.CreateParameter("key", key.ToLowerInvariant());

            var dbConnection = await dbAccess.GetOpenConnectionAsync(arguments.ConnectionSettings, cancellationToken).ConfigureAwait(false);
            await using (dbConnection)
            {
                var dbResult = await dbAccess.ExecuteScalarAsync(
                    customConnectionSettings: arguments.ConnectionSettings,
                    dbConnection: dbConnection,
                    dbTransaction: null,
                    commandType: CommandType.Text,
                    commandText: $"SELECT EXISTS (SELECT 1 FROM {SESSION_TABLENAME} WHERE clientid=@{dbClientId.ParameterName} AND key=@{dbKey.ParameterName})",
                    cancellationToken: cancellationToken,
                    parameters: new[] { dbClientId, dbKey })
                    .ConfigureAwait(false);

                // PostgreSQL's EXISTS yields a boolean whose text "True" or "False" parses
                // directly. The fallback treats a numeric result as true only when its text is
                // exactly "1", so 1 gives true and 0 gives false.
                if (!bool.TryParse(dbResult.ToString(), out var result))
                {
                    result = string.Equals(dbResult.ToString(), "1");
                }

                return result;
            }
        }

        /// <summary>
        /// Returns true when a row was deleted and false when no row matched. A null or empty key
        /// throws before any database work is done.
        /// </summary>
        public override async Task<bool> RemoveAsync(string clientId, string key, CancellationToken cancellationToken = default)
        {
            if (key.IsNullOrDBNullOrEmpty())
                throw new ArgumentException("key is null or empty");

            await CheckDbParametersAsync(cancellationToken).ConfigureAwait(false);
            var arguments = GetCommandArguments();

            var dbAccess = m_dbAccessProvider.ResolveDbAccess(arguments);

            DbParameter dbClientId = dbAccess.CreateParameter("clientId", clientId);
            DbParameter dbKey = dbAccess.CreateParameter("key", key.ToLowerInvariant());

            var dbConnection = await dbAccess.GetOpenConnectionAsync(arguments.ConnectionSettings, cancellationToken).ConfigureAwait(false);
            await using (dbConnection)
            {
                // CancellationToken.None means the delete is not cancelled by the caller's token
                // once the connection is open; only the earlier steps observe that token.
                var affectedRows = await dbAccess.ExecuteNonQueryAsync(
                    customConnectionSettings: arguments.ConnectionSettings,
                    dbConnection: dbConnection,
                    dbTransaction: null,
                    commandType: CommandType.Text,
                    commandText: $"DELETE FROM {SESSION_TABLENAME} WHERE clientid=@{dbClientId.ParameterName} AND key=@{dbKey.ParameterName}",
                    cancellationToken: CancellationToken.None,
                    parameters: new[] { dbClientId, dbKey })
                    .ConfigureAwait(false);
                // The unique index allows at most one matching row, so in practice affectedRows is
                // either 0 or 1.
                return affectedRows > 0;
            }
        }

        /// <summary>
        /// Blocks the calling thread until the asynchronous cleanup finishes.
        /// </summary>
        public override bool ClearExpiredItems() => ClearPostgresExpiredItems(POSTGRES_CREATE_STATEMENT_FORMAT).GetAwaiter().GetResult();

        public override async Task<bool> ClearExpiredItemsAsync()
        {
            return await ClearPostgresExpiredItems(POSTGRES_CREATE_STATEMENT_FORMAT).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs the table check before cleanup, so a missing table is created rather than making
        /// the DELETE fail. The result reports whatever SqlCacheManager returns for the clear.
        /// </summary>
        private async Task<bool> ClearPostgresExpiredItems(string postgresCreateStatement, CancellationToken cancellationToken = default)
        {
            await CheckPostgresParameters(postgresCreateStatement, cancellationToken);
            var arguments = GetPostgresCommandArguments();

            // The template, the table name and the expiration settings are passed as they are;
            // SqlCacheManager runs the delete.
            var isClearExpired = await SqlCacheManager.InternalClearExpiredItems(ExpirationSettings, SESSION_TABLENAME, POSTGRES_CLEAR_EXPIRED_FORMAT, arguments, cancellationToken);
            return isClearExpired;
        }
    }
}
