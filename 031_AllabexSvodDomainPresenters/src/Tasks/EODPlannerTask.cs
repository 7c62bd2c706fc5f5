/*
 * Scheduled task whose whole run is one data load. It is registered with ScheduledTrigger as its
 * only trigger type and RemoteMessagingSettings as its settings type. At execution time it uses
 * the SavedFormImportFromServiceModel provider, injected through the constructor, to fetch that
 * model's data.
 */
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.Scheduler;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskSchedulerAttribute("Svod.ImportFromService.Auto", "Импорт макетных отчетов", "Импорт макетных отчетов",
        new[] { typeof(ScheduledTrigger) }, typeof(RemoteMessagingSettings))]
    public class EODPlannerTask : SvodSchedulerTask<RemoteMessagingSettings>
    {
        private readonly ModelProvider<SavedFormImportFromServiceModel> m_savedFormImportFromServiceModelProvider;

        public EODPlannerTask(SvodSchedulerTaskDeps<RemoteMessagingSettings> deps, ModelProvider<SavedFormImportFromServiceModel> savedFormImportFromServiceModelProvider) : base(deps)
        {
            m_savedFormImportFromServiceModelProvider = savedFormImportFromServiceModelProvider;
        }

        public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {
            // Each run resolves the model for the DataSource inherited from the base task. The
            // task's cancellation token is passed through to GetDataAsync, and the awaited result
            // is not used.
            await m_savedFormImportFromServiceModelProvider.ResolveModel(DataSource).GetDataAsync(cancellationToken: cancellationToken).ConfigureAwait(false);
        }
    }
}
