/*
 * Gets the new-document monitor result for a client and limits how often it is fetched, using a
 * per-client cache entry whose refresh period comes from user settings. GetNewDocumentRequestAsync
 * reads the cached holder and the period. It calls the monitor proxy only when a refresh is due
 * and then stores the fresh outcome with the current local time. GetDocumentsAsync reads the
 * document-type links configured for the same monitor.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Settings;
using Allabex.WebNext.Core.Cache;
using Allabex.Core.DomainModels;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core
{
    public static class DocumentMonitorManager
    {
        public class CacheHolder
        {
            /// <summary>
            /// Set from DateTime.Now when the holder is stored and compared with DateTime.Now on
            /// each later call.
            /// </summary>
            public DateTime ModifiedTime;
            public MonitorOutcome Outcome;
        }

        public static async Task<MonitorOutcome> GetNewDocumentRequestAsync(
            UserSession userSession,
            long stamp,
            IProxy<DocumentsMonitorAdapter> documentsMonitorProxy,
            IProxy<SettingsAdapter> settingsProxy,
            ICacheStorage cacheStorage,
            CancellationToken cancellationToken = default)
        {
            var cache = await cacheStorage.GetAsync<CacheHolder>(userSession.ClientId, "monitor_documents", default);
            var settings = await UsersSettings.GetCachedSettings(userSession, settingsProxy, "DOCUMENTS_MONITOR", "NASTR_REFRESH_PERIOD", default, true, cancellationToken);

            var interval = Convert.ToInt32(settings);
            MonitorOutcome outcome;

            // A fetch happens when nothing is cached, or when the period is strictly between 0 and
            // 9999 seconds and has elapsed; e.g. a period of 60 with a holder written 90 s ago
            // triggers a call. With a period of 0, 9999 or more, a cached outcome is returned
            // whatever its age, and on any cache hit the stamp argument is not used.
            if (cache == null || (interval > 0 && interval < 9999 && DateTime.Now.Subtract(cache.ModifiedTime) > TimeSpan.FromSeconds(interval)))
            {
                var arguments = CoreManager.CreateCommandArguments(userSession);
                outcome = await documentsMonitorProxy.ExecuteAsync(a => a.GetNewDocumentsAsync(arguments, stamp, cancellationToken), cancellationToken);
                var cacheHolder = new CacheHolder { Outcome = outcome, ModifiedTime = DateTime.Now };
                await cacheStorage.PutAsync(userSession.ClientId, "monitor_documents", cacheHolder, default);
            }
            else
                outcome = cache.Outcome;

            return outcome;
        }

        public static async Task<ReferLinks> GetDocumentsAsync(SettingsModel settingsModel, CancellationToken cancellationToken = default)
        {
            return await settingsModel.GetLinksAsync("DOCUMENTS_MONITOR", "USE_TYPE_DOC", 0, cancellationToken);
        }
    }
}
