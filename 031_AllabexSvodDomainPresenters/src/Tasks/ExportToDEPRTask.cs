/*
 * Scheduled export task that declares only its registration and constructor, using
 * RemoteMessagingSettings for its settings.
 */
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskSchedulerAttribute("Svod.ExportToDEPR.Auto", "Передача отчетов в ИАС МКР", "Передача отчетов в ИАС МКР",
        new[] { typeof(ScheduledTrigger) }, typeof(RemoteMessagingSettings))]
    public class ExportToDEPRTask : MskSchedulerExportTask<RemoteMessagingSettings>
    {
        // MskExportMode.ExportToDEPR is passed to the base class, which decides what the scheduled
        // run performs.
        public ExportToDEPRTask(SvodSchedulerTaskDeps<RemoteMessagingSettings> deps) : base(deps, MskExportMode.ExportToDEPR)
        {
        }
    }
}
