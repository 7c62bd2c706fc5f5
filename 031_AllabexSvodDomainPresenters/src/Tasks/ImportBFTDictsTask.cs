/*
 * Scheduled import of dictionaries. Each run maps BFTDictImportSettings onto a
 * BFTDictImportIdentifier and adds a proxy when UseProxy is set. It then resolves a
 * BFTDictImportModel through SvodStaticModelProvider, not through an injected provider, and calls
 * the model's dictionary import. The settings-to-identifier and proxy steps match the budget
 * registry import task line for line, so a change to one usually belongs in both.
 */
namespace Allabex.Svod.DomainPresenters.Tasks
{
    using System;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;
    using Allabex.Core.DomainModels.TaskScheduler;
    using Allabex.Core.DomainModels.Triggers;
    using Allabex.Svod.DomainModels.Scheduler;
    using Allabex.Svod.DomainModels;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
    using Allabex.Svod.Utils.Settings.BFT;

    /// <summary>
    /// Задание на импорт справочников
    /// </summary>
    [TaskScheduler("ImportBFTDicts", "Импорт справочников", "Импорт справочников", new Type[] { typeof(ScheduledTrigger) }, typeof(BFTDictImportSettings))]
    public class ImportBFTDictsTask : SvodSchedulerTask<BFTDictImportSettings>
    {
        #region ex-classes
        #region Constructors

        /// <summary>
        /// Конструктор
        /// </summary>
        public ImportBFTDictsTask(SvodSchedulerTaskDeps<BFTDictImportSettings> deps)
            : base(deps)
        {
        }


        #endregion Constructors
        #endregion ex-classes


        #region Methods
        #region Methods_Interface

        /// <specdoc />
        public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {
            // The identifier is built fresh on every run from the current TaskSettings values:
            // service address, check count and check interval.
            var identifier = new BFTDictImportIdentifier
            {
                ServiceUrl = TaskSettings.ServiceUrl,
                DictCheckCount = TaskSettings.DictCheckCount,
                DictCheckInterval = TaskSettings.DictCheckInterval
            };

            // Without UseProxy, no proxy is attached and the model is resolved with a null Proxy
            // on the identifier.
            if (TaskSettings.UseProxy)
            {
                identifier.Proxy = new WebProxy(TaskSettings.ProxyServer, TaskSettings.ProxyServerPort);
                if (!string.IsNullOrEmpty(TaskSettings.ProxyLogin))
                {
                    int index = TaskSettings.ProxyLogin.IndexOf('\\');
                    string domain = index > 0 && index < TaskSettings.ProxyLogin.Length - 1 ? TaskSettings.ProxyLogin.Substring(0, index) : null;
                    identifier.Proxy.Credentials = domain == null ? new NetworkCredential(TaskSettings.ProxyLogin, TaskSettings.ProxyPassword) : new NetworkCredential(TaskSettings.ProxyLogin.Substring(index + 1), TaskSettings.ProxyPassword, domain);
                }
                else
                {
                    // No login configured: the proxy falls back to the default credentials of the
                    // running account.
                    identifier.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                }
            }

            // Resolved anew on each run with the identifier built above, so this run's proxy and
            // service settings reach the model.
            var model = await SvodStaticModelProvider.ResolveModelAsync<DomainModels.EOD.BFT.BFTDictImportModel>(DataSource, identifier, cancellationToken).ConfigureAwait(false);
            await model.ImportDictionAsync(null, cancellationToken).ConfigureAwait(false);
        }

        #endregion Methods_Interface
        #endregion Methods
    }
}
