/*
 * Stores UserSession objects as UTF-8 JSON blobs in a SQLite table named users_core, one row per
 * clientId, through an inner SqliteCache that owns the file path and table creation. Every
 * operation first ensures the database exists, resolves a DbAccess for the local arguments and
 * opens its own connection. The synchronous members block on the async ones. Sessions read back
 * are given this instance as Storage, and the expiration monitor removes old rows through
 * ClearExpiredItemsAsync.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Allabex.CacheManagerProvider;
using Allabex.DbClient;
using Allabex.DbClient.Caching;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Models.Cache;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Sessions
{
	public class SqliteUserSessionStorage : IUserSessionStorage
	{
		/// <summary>
		/// {0} is the table name; clientId has no unique constraint, so the upsert finds an
		/// existing row by looking up its id.
		/// </summary>
		private readonly string SQLITE_CREATE_STATEMENT_FORMAT = "CREATE TABLE IF NOT EXISTS {0} (id integer primary key autoincrement, clientId varchar(36), obj blob, created DATETIME);";

		private readonly DbAccessProvider m_dbAccessProvider;

		private readonly ILogger m_logger;

		private readonly SqliteCache m_dbSqliteCacheUserIds;

		/// <summary>
		/// The semaphore guards only the upsert inside this one instance; reads and
		/// deletes take no lock.
		/// </summary>
		[NonSerialized]
		private readonly SemaphoreSlim m_putLock = new(1, 1);

		public SqliteUserSessionStorage(SqlCacheSettings sqlCacheSettings,
			SessionExpirationSettings expirationSettings,
			DbAccessProvider dbAccessProvider, ILoggerFactory loggerFactory)
		{
			m_dbAccessProvider = dbAccessProvider;
			// "users_core" becomes both the file name users_core.db3 and the table name.
			m_dbSqliteCacheUserIds = new SqliteCache(sqlCacheSettings, expirationSettings)
			{
				Id = "users_core",
			};
			m_logger = loggerFactory.CreateLogger<SqliteUserSessionStorage>();
		}

		private async Task CheckDbParametersAsync()
		{
			await m_dbSqliteCacheUserIds.CheckSqliteParameters(SQLITE_CREATE_STATEMENT_FORMAT);
		}

		public async Task<bool> ClearExpiredItemsAsync()
		{
			// The create statement is passed so that a missing file is created before the delete
			// runs.
			return await m_dbSqliteCacheUserIds.ClearSqliteExpiredItems(SQLITE_CREATE_STATEMENT_FORMAT).ConfigureAwait(false);
		}

		public NoSqlCacheType CacheType => NoSqlCacheType.Sqlite;

		/// <summary>
		/// Blocks the calling thread until the async read completes.
		/// </summary>
		public UserSession Get(string clientId) => GetAsync(clientId).GetAwaiter().GetResult();

		public void PutOrUpdate(string clientId, UserSession user) => PutOrUpdateAsync(clientId, user).GetAwaiter().GetResult();

		public void Remove(string clientId) => RemoveAsync(clientId).GetAwaiter().GetResult();

		public async Task<UserSession> GetAsync(string clientId)
		{
			m_logger.LogInformation("Getting user session " + clientId);
			try
			{
				await CheckDbParametersAsync();
				var arguments = m_dbSqliteCacheUserIds.GetSqliteCommandArguments();
				var dbAccess = m_dbAccessProvider.ResolveDbAccess(arguments);
				await using var dbConnection = await dbAccess.GetOpenConnectionAsync(arguments.ConnectionSettings);
				var dbClientId = dbAccess.CreateParameter("clientId", clientId);
				// The first matching row's OBJ is read as bytes; a null result means no stored
				// session.
				var cachedUserId = (byte[])await dbAccess.ExecuteScalarAsync(arguments.ConnectionSettings, dbConnection, null, CommandType.Text, "SELECT OBJ FROM " + m_dbSqliteCacheUserIds.Id + " WHERE clientId=@clientId", CancellationToken.None, dbClientId);
				if (cachedUserId == null)
					return null;
				// The session read is saved back here (UserSession.Save).
				var userSession = JsonConvert.DeserializeObject<UserSession>(Encoding.UTF8.GetString(cachedUserId));
				// Reattaches this storage to the deserialized session.
				userSession.Storage = this;
				return userSession;
			}
			catch (Exception)
			{
				// Only the clientId is logged; the exception is rethrown unchanged.
				m_logger.LogError("Error getting user session " + clientId);
				throw;
			}
		}

		public async Task PutOrUpdateAsync(string clientId, UserSession user)
		{
			m_logger.LogInformation("Putting or updating user session " + clientId);

			await CheckDbParametersAsync();
			var arguments = m_dbSqliteCacheUserIds.GetSqliteCommandArguments();
			var dbAccess = m_dbAccessProvider.ResolveDbAccess(arguments);
			await using var dbConnection = await dbAccess.GetOpenConnectionAsync(arguments.ConnectionSettings);
			// The lock is taken after the connection opens and covers only the write.
			await m_putLock.WaitAsync();
			try
			{
				var dbClientId = dbAccess.CreateParameter("clientId", clientId);
				var dbObj = dbAccess.CreateParameter("OBJ", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(user)));
				var dbCreated = dbAccess.CreateParameter("created", DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
				// The subquery returns the existing id for clientId, so INSERT OR REPLACE
				// overwrites that row; with no row the id is NULL and a new one is allocated.
				// Example: the first put for "abc" inserts id 1, and the next put keeps id 1 and
				// refreshes OBJ and created, which restarts its expiration age.
				await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, dbConnection, null, CommandType.Text, $"INSERT OR REPLACE INTO {m_dbSqliteCacheUserIds.Id} (id, clientId, OBJ, created) VALUES ((SELECT id FROM {m_dbSqliteCacheUserIds.Id} WHERE clientId=@clientId),@clientId, @OBJ, @created)", CancellationToken.None, dbClientId, dbObj, dbCreated);

			}
			catch (Exception)
			{
				m_logger.LogError("Error updating user session " + clientId);
				throw;
			}
			finally
			{
				// Released in finally so that a failed write does not block later puts.
				m_putLock.Release();
			}
		}

		public async Task RemoveAsync(string clientId)
		{
			m_logger.LogInformation("Removing user session " + clientId);
			await CheckDbParametersAsync();
			var arguments = m_dbSqliteCacheUserIds.GetSqliteCommandArguments();
			var dbAccess = m_dbAccessProvider.ResolveDbAccess(arguments);
			await using var dbConnection = await dbAccess.GetOpenConnectionAsync(arguments.ConnectionSettings);
			var dbClientId = dbAccess.CreateParameter("clientId", clientId);
			// Removing an unknown clientId deletes nothing and raises no error.
			await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, dbConnection, null, CommandType.Text, "DELETE FROM " + m_dbSqliteCacheUserIds.Id + " WHERE clientId = @clientId", CancellationToken.None, dbClientId);
		}
	}
}
