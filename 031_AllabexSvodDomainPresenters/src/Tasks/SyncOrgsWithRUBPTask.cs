/*
 * Runs as a scheduled job that asks LoadDataProxy to synchronise the organisations of the task's
 * data source. The work is a single call with no local processing.
 */
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.Utils.Utils;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// Registered for scheduled triggers, using plain ServerJobSettings.
    /// </summary>
    [TaskSchedulerAttribute("SyncOrgsWithRUBP",
        "Синхронизация организаций с реестром УБП",
        "Синхронизация организаций с реестром УБП",
        new[] { typeof(ScheduledTrigger) },
        typeof(ServerJobSettings))]
    public class SyncOrgsWithRUBPTask : SvodSchedulerTask<ServerJobSettings>
    {
        /// <summary>
        /// Глобальный прокси для загрузки данных из базы
        /// </summary>
        private LoadDataProxy loadDataProxy;

        /// <summary>
        /// Конструктор задачи
        /// </summary>
        /// <param name="deps"></param>
        /// <param name="loadDataProxy"></param>
        public SyncOrgsWithRUBPTask(
            SvodSchedulerTaskDeps<ServerJobSettings> deps,
            LoadDataProxy loadDataProxy) : base(deps)
        {
            this.loadDataProxy = loadDataProxy;
        }

        public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {
            // activeOnly is passed as the integer 1, not a bool, and the proxy call decides how
            // that flag limits the synchronisation.
            await this.loadDataProxy.SyncOrgWithRubp(DataSource, activeOnly: 1, cancellationToken: cancellationToken).ConfigureAwait(false);
        }

    }
}
