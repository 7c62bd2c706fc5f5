/*
 * Scheduled task that synchronises the CSR filter dictionary by calling the presenter's static
 * sync twice for the same data source, first with SYNC_BUDG and then with SYNC_CSR.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskScheduler("Svod.SyncCsrFilter", "Синхронизация справочника 'Фильтр ЦСР'",
        "Синхронизация справочника 'Фильтр ЦСР'",
        new[] { typeof(ScheduledTrigger) }, typeof(ServerJobSettings), true, null, false, false)]
    public class SyncCsrFilterTask : SvodSchedulerTask<ServerJobSettings>
    {
        public SyncCsrFilterTask(SvodSchedulerTaskDeps<ServerJobSettings> deps) : base(deps)
        {
        }

        public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {
            // The calls run in sequence: SYNC_CSR starts only after SYNC_BUDG completes, and an
            // exception from the first skips the second.
            await DictionaryCSRFilterPresenter.SynCsrFilterAsync(DataSource, "SYNC_BUDG", cancellationToken: cancellationToken).ConfigureAwait(false);
            await DictionaryCSRFilterPresenter.SynCsrFilterAsync(DataSource, "SYNC_CSR", cancellationToken: cancellationToken).ConfigureAwait(false);
        }
    }
}
