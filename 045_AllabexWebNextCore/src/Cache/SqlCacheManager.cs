/*
 * Static helpers that pass a user session's SqlServer and DataBase to a document-list cache
 * service, either to list its cached objects or to reset named tables. A shared routine deletes
 * rows older than the configured expiration from one table. SqliteCache calls that routine and
 * supplies the table name, the SQL format and the connection arguments.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.ListCache.Abstract;
using Allabex.WebNext.Core.Models.Cache;

namespace Allabex.WebNext.Core.Cache
{
	public static class SqlCacheManager
	{
		/// <summary>
		/// The service decides what is returned for this server and database pair; nothing is
		/// filtered here.
		/// </summary>
		public static async Task<ListCacheObject[]> GetDbCacheAsync(UserSession user, IListCacheService<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome> cacheService, CancellationToken cancellationToken = default)
		{
			return await cacheService.GetObjectsAsync(user.SqlServer, user.DataBase, cancellationToken);
		}

		public static async Task DropTablesByNamesAsync(UserSession user, IListCacheService<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome> cacheService, List<string> tableNames, CancellationToken cancellationToken = default)
		{
			// The list is copied to an array for the service; an empty list is passed on as an
			// empty array.
			await cacheService.ResetCacheAsync(user.SqlServer, user.DataBase, tableNames.ToArray() ,cancellationToken);
		}

		public static async Task<bool> InternalClearExpiredItems(SessionExpirationSettings sessionExpirationSettings, string tableName, string sqlClearExpiredFormat, CommandArguments arguments, CancellationToken cancellationToken = default)
		{
			var expirationSettings = sessionExpirationSettings.ExpirationSettings;
			// Only Default and InMemory modes delete anything; any other mode returns false
			// without opening a connection.
			if (expirationSettings.ExpirationMode == Allabex.DbClient.Caching.ExpirationMode.Default
				|| expirationSettings.ExpirationMode == Allabex.DbClient.Caching.ExpirationMode.InMemory)
			{
				// An unset (zero) timeout falls back to three days, so a row created four days ago
				// is still removed when no timeout is configured.
				var expirationTimeout = expirationSettings.ExpirationTimeout == default ? TimeSpan.FromDays(3) : expirationSettings.ExpirationTimeout;
				await using var dbConnection = await DataProvider.GetOpenConnectionAsync(arguments.ConnectionSettings, cancellationToken);
				// The format gets the table name as {0} and the cutoff as {1}, a round-trip UTC
				// string; with a one-hour timeout at 12:00 UTC the cutoff is 11:00 UTC.
				var affectedRows = await DataProvider.ExecuteNonQueryAsync(arguments.ConnectionSettings, dbConnection, commandText: string.Format(sqlClearExpiredFormat, tableName, DateTime.UtcNow.Add(-expirationTimeout).ToString("o", CultureInfo.InvariantCulture)), cancellationToken: cancellationToken);
				// True means at least one row was deleted, not merely that the statement ran.
				return affectedRows > 0;
			}
			return false;
		}
	}
}
