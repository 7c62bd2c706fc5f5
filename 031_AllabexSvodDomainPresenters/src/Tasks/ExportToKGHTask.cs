/*
 * Scheduled export task configured with SendProtocolSettings. All of its behaviour comes from
 * MskSchedulerExportTask.
 */
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.Utils.Settings.EOD;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskSchedulerAttribute("Svod.ExportToKGH.Auto", "Передача отчетов в КГХ", "Передача отчетов в КГХ",
        new[] { typeof(ScheduledTrigger) }, typeof(SendProtocolSettings))]
    public class ExportToKGHTask : MskSchedulerExportTask<SendProtocolSettings>
    {
        // The export mode handed to the base is MskExportMode.ExportToKGH, and nothing else is
        // customised.
        public ExportToKGHTask(SvodSchedulerTaskDeps<SendProtocolSettings> deps) : base(deps, MskExportMode.ExportToKGH)
        {
        }
    }
}
