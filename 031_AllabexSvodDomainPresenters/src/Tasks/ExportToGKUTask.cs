/*
 * Scheduled export task with no members besides its constructor. Its attribute lists
 * ScheduledTrigger and RemoteMessagingSettings.
 */
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskSchedulerAttribute("Svod.ExportToGKU.Auto", "Передача отчетов подведомственных учреждений в ГКУ", "Передача отчетов подведомственных учреждений в ГКУ",
        new[] { typeof(ScheduledTrigger) }, typeof(RemoteMessagingSettings))]
    public class ExportToGKUTask : MskSchedulerExportTask<RemoteMessagingSettings>
    {
        // MskExportMode.ExportToGKU is the value that distinguishes this task, and the
        // MskSchedulerExportTask base acts on it.
        public ExportToGKUTask(SvodSchedulerTaskDeps<RemoteMessagingSettings> deps) : base(deps, MskExportMode.ExportToGKU)
        {
        }
    }
}
