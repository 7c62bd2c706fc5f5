/*
 * Background loop that periodically deletes expired sessions. It clears the SQL session storage
 * when the injected ISessionStorage is one, otherwise the big-data cache storage, and also clears
 * the SQLite user-session table when that implementation is injected. It runs only in Default or
 * InMemory mode with a positive timeout, and that timeout also sets the pause between passes.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.DbClient.Caching;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Models.Cache;
using Microsoft.Extensions.Hosting;

namespace Allabex.WebNext.Core.Sessions
{
	public class SqlSessionExpirationMonitor : BackgroundService
	{
		private readonly SqlSessionStorage m_sqlSessionStorage;
		private readonly ICacheStorage m_bigDataSessionStorage;
		private readonly SqliteUserSessionStorage m_sqliteUserSessionStorage;
		private readonly int m_clearExpirationTimeoutInMs;
		private readonly bool m_shouldMonitor;

		public SqlSessionExpirationMonitor(ISessionStorage sessionStorage, ICacheStorage bigDataSessionStorage, IUserSessionStorage userSessionStorage, SessionExpirationSettings sessionExpirationSettings)
		{
			if (sessionStorage is SqlSessionStorage sqlSessionStorage)
			{
				m_sqlSessionStorage = sqlSessionStorage;
			}
			m_bigDataSessionStorage = bigDataSessionStorage;
			if (userSessionStorage is SqliteUserSessionStorage sqliteSessionStorage)
			{
				m_sqliteUserSessionStorage = sqliteSessionStorage;
			}
			var expirationSettings = sessionExpirationSettings.ExpirationSettings;
			if (expirationSettings.ExpirationMode == ExpirationMode.Default
				|| expirationSettings.ExpirationMode == ExpirationMode.InMemory)
			{
				// Example: a 30-minute timeout gives 1,800,000 ms.
				m_clearExpirationTimeoutInMs = (int)expirationSettings.ExpirationTimeout.TotalMilliseconds;
				// A zero timeout turns the loop off here, while SqlCacheManager treats zero as
				// three days.
				m_shouldMonitor = m_clearExpirationTimeoutInMs > 0;
			}
		}

		protected override async Task ExecuteAsync(CancellationToken stoppingToken)
		{
			// With monitoring off, ExecuteAsync returns at once.
			while (m_shouldMonitor && !stoppingToken.IsCancellationRequested)
			{
				if (m_sqlSessionStorage != null)
				{
					await m_sqlSessionStorage.ClearExpiredItemsAsync().ConfigureAwait(false);
				}
				else
				{
					// Reached whenever the injected session storage is not SqlSessionStorage.
					await m_bigDataSessionStorage.ClearExpiredItemsAsync().ConfigureAwait(false);
				}

				if (m_sqliteUserSessionStorage != null)
				{
					await m_sqliteUserSessionStorage.ClearExpiredItemsAsync().ConfigureAwait(false);
				}

				// Cancellation during the delay throws and ends the loop; the clean-up calls
				// themselves receive no token.
				await Task.Delay(m_clearExpirationTimeoutInMs, stoppingToken).ConfigureAwait(false);
			}
		}
	}
}
