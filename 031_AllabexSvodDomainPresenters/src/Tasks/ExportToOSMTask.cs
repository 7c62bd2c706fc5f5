/*
 * Scheduled export task that overrides nothing. Its attribute lists ScheduledTrigger and the
 * RemoteMessagingSettings settings type.
 */
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskSchedulerAttribute("Svod.ExportToOSM.Auto", "Передача данных в ОСМ", "Передача данных в объединенную систему мониторинга г.Москвы",
        new[] { typeof(ScheduledTrigger) }, typeof(RemoteMessagingSettings))]
    public class ExportToOSMTask : MskSchedulerExportTask<RemoteMessagingSettings>
    {
        // The run is carried out by the base class according to MskExportMode.ExportToOSM.
        public ExportToOSMTask(SvodSchedulerTaskDeps<RemoteMessagingSettings> deps) : base(deps, MskExportMode.ExportToOSM)
        {
        }
    }
}
