/*
 * Manages one SQLite file per cache Id under the application data folder. It derives the file
 * path, creates the file on first use with a caller-supplied table script, and deletes expired
 * rows through SqlCacheManager. The table is checked before each clean-up so the delete never
 * meets a missing file. The folder is computed once and kept in m_mainPath, and Id must be set
 * before any path is requested.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.Core.Data.Sqlite;
using Allabex.DbClient.Caching;
using Allabex.Utilities;
using Allabex.WebNext.Core.Models.Cache;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Cache
{
	public class SqliteCache : CacheTable
	{
		/// <summary>
		/// {0} takes the cache Id as table name and {1} the cutoff text; created values written in
		/// the same round-trip format compare in time order as strings.
		/// </summary>
		private static readonly string SQLITE_CLEAR_EXPIRED_FORMAT = "DELETE FROM {0} WHERE created <= '{1}'";

		private readonly SqlCacheSettings m_cacheSettings;
		private readonly SessionExpirationSettings m_expirationSettings;
		private string m_mainPath;

		/// <summary>
		/// Leaves both settings null, so the path and clean-up methods need an instance built with
		/// the other constructor.
		/// </summary>
		[JsonConstructor]
		public SqliteCache()
		{
		}

		public SqliteCache(SqlCacheSettings cacheSettings, SessionExpirationSettings expirationSettings)
		{
			m_cacheSettings = cacheSettings;
			m_expirationSettings = expirationSettings;
		}

		private string GetMainPathAtStartApplication()
		{
			// Example: DataBase "cache/main.db3" gives ApplicationDataPath plus "cache"; a null or
			// DBNull DataBase gives the data path itself. Backslashes become forward slashes, and
			// the first result is reused afterwards.
			return m_mainPath ??= Path.Combine(PathProvider.ApplicationDataPath, !Allabex.Utilities.Utils.IsNullOrDBNull(m_cacheSettings.ConnectionSettings.DataBase) ? Path.GetDirectoryName(m_cacheSettings.ConnectionSettings.DataBase) ?? string.Empty : string.Empty).Replace('\\', '/');
		}

		private string GetPathToFileNameAtStartApplication()
		{
			// Whitespace-only Ids are rejected as well as null and empty ones.
			if (String.IsNullOrWhiteSpace(Id))
			{
				throw new ArgumentNullException(nameof(Id));
			}
			// Example: Id "users_core" yields "<folder>/users_core.db3".
			return GetMainPathAtStartApplication() + "/" + Id + ".db3";
		}

		public async Task<bool> ClearSqliteExpiredItems(string sqliteCreateStatement, ILogger logger = null, CancellationToken cancellationToken = default)
		{
			await CheckSqliteParameters(sqliteCreateStatement, logger, cancellationToken);
			var arguments = GetSqliteCommandArguments();

			// The cache Id doubles as the table name.
			return await SqlCacheManager.InternalClearExpiredItems(m_expirationSettings, Id, SQLITE_CLEAR_EXPIRED_FORMAT, arguments, cancellationToken);
		}

		public CommandArguments GetSqliteCommandArguments()
		{
			return SqliteRelationalOutcomeMixin.GetLocalCommandArguments(GetPathToFileNameAtStartApplication());
		}

		public async Task CheckSqliteParameters(string sqliteCreateStatement, ILogger logger = null, CancellationToken cancellationToken = default)
		{
			var arguments = GetSqliteCommandArguments();
			string fileName = GetPathToFileNameAtStartApplication();
			// Only file existence is checked; an existing file is assumed to hold the table
			// already.
			if (!File.Exists(fileName))
			{
				logger?.LogInformation("Creating local database " + fileName);

				// Auto-vacuum is set before the table is created, since SQLite only applies it to
				// a database without tables; the Id fills {0} of the create statement.
				var sdb = new StringBuilder("pragma AUTO_VACUUM = FULL;").AppendLine()
					.AppendLine()
					.Append(string.Format(sqliteCreateStatement, Id)).AppendLine()
					.AppendLine("pragma FOREIGN_KEYS = ON;")
					.AppendLine("pragma journal_mode = WAL;");

				var scriptDatabase = sdb.ToString();
				try
				{
					await DataProvider.ExecuteNonQueryAsync(arguments.ConnectionSettings, commandText: scriptDatabase, cancellationToken: cancellationToken);
				}
				catch (Exception ex)
				{
					// The failure is logged and rethrown, so callers do not run queries against a
					// missing table.
					logger?.LogError(ex, "Ошибка при создании локальной базы " + fileName + " кэша " + Id);
					throw;
				}
			}
		}
	}
}
