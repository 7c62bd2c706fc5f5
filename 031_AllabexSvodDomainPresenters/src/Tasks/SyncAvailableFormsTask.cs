/*
 * Runs form synchronisation from the scheduler using the SYNC_FORM_SETTINGS dictionary model, and
 * reports any sync messages as a warning result. When the connection has a service URL, it first
 * registers that URL with the certificate validator. The model is then resolved with a new
 * identifier, flagged as a planner run, built and synced. Only a non-empty SyncResultList changes
 * the task state.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Services.Common.SslPolicy;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.TaskSchedulerService.Common.Tasks;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskScheduler("SyncAvailableForms", "Синхронизация форм",
        "Синхронизация форм с использованием справочника 'Настройки синхронизации форм'",
        new[] { typeof(ScheduledTrigger) }, typeof(ServerJobSettings), true, null, false, false)]
    public class SyncAvailableFormsTask : SvodSchedulerTask<ServerJobSettings>
    {
        private ModelProvider<SyncFormSettingsModel> syncFormSettingsModelProvider;
        private IServerCertificateValidator serverCertificateValidator;

        public SyncAvailableFormsTask(SvodSchedulerTaskDeps<ServerJobSettings> deps, ModelProvider<SyncFormSettingsModel> syncFormSettingsModelProvider, IServerCertificateValidator serverCertificateValidator) : base(deps)
        {
            this.syncFormSettingsModelProvider = syncFormSettingsModelProvider;
            this.serverCertificateValidator = serverCertificateValidator;
        }
        
        public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {
            // A null or empty ServiceUrl is not registered, and the sync proceeds without it.
            if (!string.IsNullOrEmpty(DataSource.Connection.ServiceUrl))
            {
                serverCertificateValidator.AddTrustServerCertificate(DataSource.Connection.ServiceUrl);
            }

            BaseDictionaryIdentifier identifier = new BaseDictionaryIdentifier();
            SyncFormSettingsModel syncFormSettingsModel = syncFormSettingsModelProvider.ResolveModel(
                DataSource,
                "SYNC_FORM_SETTINGS",
                identifier,
                cancellationToken);
            // Set before BuildAsync and SyncFormAsync, so both run with the flag already in place.
            syncFormSettingsModel.IsSyncFromPlanner = true;
            
            await syncFormSettingsModel.BuildAsync(null, cancellationToken).ConfigureAwait(false);
            // Sync starts only after the build has completed.
            await syncFormSettingsModel.SyncFormAsync(null, cancellationToken).ConfigureAwait(false);

            if (syncFormSettingsModel.SyncResultList != null && syncFormSettingsModel.SyncResultList.Count > 0)
            {
                // Aggregate joins the messages with newlines, so a, b and c give three lines; the
                // Count check keeps Aggregate from throwing on an empty list.
                TaskState.ResultText = syncFormSettingsModel.SyncResultList.Aggregate((str1, str2) => $"{str1}\n{str2}");
                TaskState.ResultType = TaskResultType.Warning;
            }
        }
    }
}
