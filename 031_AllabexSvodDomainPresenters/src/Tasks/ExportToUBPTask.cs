/*
 * Scheduled export task that only registers itself, using RemoteMessagingSettings, which matches
 * the generic argument of MskSchedulerExportTask.
 */
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskSchedulerAttribute("Svod.ExportToUBP.Auto", "Передача отчетов в АИС УБП 1-М", "Передача отчетов в АИС УБП 1-М",
        new[] { typeof(ScheduledTrigger) }, typeof(RemoteMessagingSettings))]
    public class ExportToUBPTask : MskSchedulerExportTask<RemoteMessagingSettings>
    {
        // MskExportMode.ExportToUBP passed to the base determines all of this task's behaviour.
        public ExportToUBPTask(SvodSchedulerTaskDeps<RemoteMessagingSettings> deps) : base(deps, MskExportMode.ExportToUBP)
        {
        }
    }
}
