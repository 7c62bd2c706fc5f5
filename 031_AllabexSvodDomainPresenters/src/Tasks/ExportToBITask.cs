/*
 * Scheduled export task that overrides nothing and is configured with SendProtocolSettings and a
 * single ScheduledTrigger type.
 */
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.Utils.Settings.EOD;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskSchedulerAttribute("Svod.ExportToBI.Auto", "Передача отчетов в BI", "Передача отчетов в BI",
        new[] { typeof(ScheduledTrigger) }, typeof(SendProtocolSettings))]
    public class ExportToBITask : MskSchedulerExportTask<SendProtocolSettings>
    {
        // All work is delegated to MskSchedulerExportTask through MskExportMode.ExportToBI.
        public ExportToBITask(SvodSchedulerTaskDeps<SendProtocolSettings> deps) : base(deps, MskExportMode.ExportToBI)
        {
        }
    }
}
