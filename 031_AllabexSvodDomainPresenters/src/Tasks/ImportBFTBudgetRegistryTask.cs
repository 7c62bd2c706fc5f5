/*
 * Scheduled import of the budget registry. Each run copies BFTDictImportSettings into a new
 * BFTDictImportIdentifier: service address, dictionary check count and interval, and a proxy when
 * one is configured. It then resolves a BFTBudgetRegistryImportModel for that identifier through
 * the injected provider and imports the registry for the current year.
 */
namespace Allabex.Svod.DomainPresenters.Tasks
{
    using System;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;
    using Allabex.Core.DomainModels.Abstract;
    using Allabex.Core.DomainModels.TaskScheduler;
    using Allabex.Core.DomainModels.Triggers;
    using Allabex.Svod.DomainModels.EOD.BFT;
    using Allabex.Svod.DomainModels.Scheduler;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
    using Allabex.Svod.Utils.Settings.BFT;

    /// <summary>
    /// Задание на импорт бюджетной росписи
    /// </summary>
    /// <inheritdoc />
    [TaskScheduler("ImportBFTBudgetRegistryTask", "Импорт бюджетной росписи", "Импорт бюджетной росписи", new[] { typeof(ScheduledTrigger) }, typeof(BFTDictImportSettings))]
    public class ImportBFTBudgetRegistryTask : SvodSchedulerTask<BFTDictImportSettings>
    {
        // Injected provider; each run asks it for a model bound to that run's identifier.
        private readonly ModelProvider<BFTBudgetRegistryImportModel> m_bftBudgetRegistryImportModelProvider;

        /// <summary>
        /// Конструктор
        /// </summary>
        public ImportBFTBudgetRegistryTask(SvodSchedulerTaskDeps<BFTDictImportSettings> deps, ModelProvider<BFTBudgetRegistryImportModel> bftBudgetRegistryImportModelProvider) 
            : base(deps)
        {
            m_bftBudgetRegistryImportModelProvider = bftBudgetRegistryImportModelProvider;
        }

        /// <inheritdoc />
        public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {
            // The service address and the dictionary check count and interval go straight from
            // settings into the identifier that the model is resolved with.
            var identifier = new BFTDictImportIdentifier
            {
                ServiceUrl = TaskSettings.ServiceUrl,
                DictCheckCount = TaskSettings.DictCheckCount,
                DictCheckInterval = TaskSettings.DictCheckInterval
            };

            // Without UseProxy, the identifier's Proxy is left unset and this method gives the
            // model no proxy.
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
                    // With a proxy but no login, the proxy authenticates with the default network
                    // credentials of the account the task runs under.
                    identifier.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                }
            }

            BFTBudgetRegistryImportModel model = m_bftBudgetRegistryImportModelProvider.ResolveModel(DataSource, identifier, cancellationToken);
            // The year comes from DateTime.Now, the local clock of the machine running the task. A
            // run just after midnight on New Year's Day therefore already imports the new year.
            await model.ImportBudgetRegistryAsync(DateTime.Now.Year, cancellationToken).ConfigureAwait(false);
        }
    }
}
