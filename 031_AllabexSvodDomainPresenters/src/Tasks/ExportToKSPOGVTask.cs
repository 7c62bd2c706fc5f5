/*
 * Scheduled export task that only declares its registration, with ScheduledTrigger and
 * RemoteMessagingSettings matching the base's generic argument.
 */
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskSchedulerAttribute("Svod.ExportToKSPOGV.Auto", "Передача отчетов ОГВ в КСП", "Передача отчетов ОГВ в КСП",
        new[] { typeof(ScheduledTrigger) }, typeof(RemoteMessagingSettings))]
    public class ExportToKSPOGVTask : MskSchedulerExportTask<RemoteMessagingSettings>
    {
        // MskExportMode.ExportToKSPOGV selects what the MskSchedulerExportTask base does on each
        // run.
        public ExportToKSPOGVTask(SvodSchedulerTaskDeps<RemoteMessagingSettings> deps) : base(deps, MskExportMode.ExportToKSPOGV)
        {
        }
    }
}
