/*
 * Scheduled export task with no logic of its own. Its attribute names RemoteMessagingSettings,
 * matching the generic argument of MskSchedulerExportTask.
 */
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskSchedulerAttribute("Svod.ExportToBARS.Auto", "Передача отчетов подведомственных учреждений в BARS", "Передача отчетов подведомственных учреждений в BARS",
        new[] { typeof(ScheduledTrigger) }, typeof(RemoteMessagingSettings))]
    public class ExportToBARSTask : MskSchedulerExportTask<RemoteMessagingSettings>
    {
        // MskExportMode.ExportToBARS given here is the only thing that determines what a run of
        // this task does.
        public ExportToBARSTask(SvodSchedulerTaskDeps<RemoteMessagingSettings> deps) : base(deps, MskExportMode.ExportToBARS)
        {
        }
    }
}
