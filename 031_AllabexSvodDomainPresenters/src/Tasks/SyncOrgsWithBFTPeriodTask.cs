/*
 * Runs as a scheduled job that has a BFTImportOrgModel resolved for the task's data source and
 * calls its period synchronisation. The class holds no state beyond the injected model provider,
 * and the model, not this task, decides which organisations are synchronised.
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

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// Registered for scheduled triggers, using plain ServerJobSettings.
    /// </summary>
    [TaskSchedulerAttribute("SyncOrgsWithBFTPeriod",
        "Синхронизация измененных организаций с АИС УБП",
        "Синхронизация измененных организаций с АИС УБП",
        new[] { typeof(ScheduledTrigger) },
        typeof(ServerJobSettings))]
    public class SyncOrgsWithBFTPeriodTask : SvodSchedulerTask<ServerJobSettings>
    {
        /// <summary>
        /// Глобальный провайдер для модели
        /// </summary>
        private ModelProvider<BFTImportOrgModel> bftImportOrgModelProvider;

        /// <summary>
        /// Конструктор задачи
        /// </summary>
        /// <param name="deps"></param>
        /// <param name="bftImportOrgModelProvider"></param>
        public SyncOrgsWithBFTPeriodTask(
            SvodSchedulerTaskDeps<ServerJobSettings> deps,
            ModelProvider<BFTImportOrgModel> bftImportOrgModelProvider
            ) : base(deps)
        {
            this.bftImportOrgModelProvider = bftImportOrgModelProvider;
        }

        public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {
            // A model is resolved for each run against the current DataSource, and nothing else
            // happens before or after the call.
            await bftImportOrgModelProvider.ResolveModel(DataSource).SyncDataUBPPeriodAsync(cancellationToken).ConfigureAwait(false);
        }
    }
}
