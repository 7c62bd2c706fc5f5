/*
 * Runs as a scheduled job that reads the organisation dictionary of the task's data source and
 * passes every organisation link to the BFTImportOrgModel for synchronisation. The list is loaded
 * first through LoadDataProxy, and then a model is resolved for the same data source. The model's
 * SyncDataUBPAsync receives that list.
 */
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.EOD.BFT;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.Utils.Utils;
using System.Data;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// Registered for scheduled triggers, using plain ServerJobSettings.
    /// </summary>
    [TaskSchedulerAttribute("SyncOrgsWithBFT",
        "Синхронизация организаций с АИС УБП",
        "Синхронизация организаций с АИС УБП",
        new[] { typeof(ScheduledTrigger) },
        typeof(ServerJobSettings))]
    public class SyncOrgsWithBFTTask : SvodSchedulerTask<ServerJobSettings>
    {
        /// <summary>
        /// Глобальный провайдер для модели
        /// </summary>
        private ModelProvider<BFTImportOrgModel> bftImportOrgModelProvider;
        /// <summary>
        /// Глобальный прокси для загрузки данных из базы
        /// </summary>
        private LoadDataProxy loadDataProxy;

        /// <summary>
        /// Конструктор задачи
        /// </summary>
        /// <param name="deps"></param>
        /// <param name="bftImportOrgModelProvider"></param>
        /// <param name="loadDataProxy"></param>
        public SyncOrgsWithBFTTask(
            SvodSchedulerTaskDeps<ServerJobSettings> deps,
            ModelProvider<BFTImportOrgModel> bftImportOrgModelProvider,
            LoadDataProxy loadDataProxy) : base(deps)
        {
            this.bftImportOrgModelProvider = bftImportOrgModelProvider;
            this.loadDataProxy = loadDataProxy;
        }

        public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {
            // Every dictionary row contributes one LINK_ORGANIZATION value, and a missing value
            // becomes 0 rather than being dropped. A dictionary with three rows therefore always
            // yields a list of three integers.
            var organizations = (await this.loadDataProxy.GetDictOrganizationsAsync(DataSource, cancellationToken: cancellationToken).ConfigureAwait(false)).Rows.Cast<DataRow>().Select(r => DataSetUtils.GetValue(r, "LINK_ORGANIZATION", 0)).ToList();
            // The list is passed in full, unfiltered and not deduplicated, to the model resolved
            // for the same data source.
            await bftImportOrgModelProvider.ResolveModel(DataSource).SyncDataUBPAsync(organizations, cancellationToken: cancellationToken).ConfigureAwait(false);
        }
    }
}
