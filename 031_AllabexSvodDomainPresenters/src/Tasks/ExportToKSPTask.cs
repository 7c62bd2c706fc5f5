/*
 * Scheduled export task with no logic of its own, registered with ScheduledTrigger and
 * RemoteMessagingSettings.
 */
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskSchedulerAttribute("Svod.ExportToKSP.Auto", "Передача отчетов подведомственных учреждений в КСП", "Передача отчетов подведомственных учреждений в КСП",
        new[] { typeof(ScheduledTrigger) }, typeof(RemoteMessagingSettings))]
    public class ExportToKSPTask : MskSchedulerExportTask<RemoteMessagingSettings>
    {
        // The only customisation is MskExportMode.ExportToKSP, which is passed to
        // MskSchedulerExportTask and drives the whole run.
        public ExportToKSPTask(SvodSchedulerTaskDeps<RemoteMessagingSettings> deps) : base(deps, MskExportMode.ExportToKSP)
        {
        }
    }
}
