/*
 * Scheduled export task that overrides nothing. It selects an export mode for
 * MskSchedulerExportTask and uses SendProtocolSettings for its settings.
 */
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.Utils.Settings.EOD;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskSchedulerAttribute("Svod.ExportToAMMOD.Auto", "Передача отчетов в АМ МОД АИС УБП", "Передача отчетов в АМ МОД АИС УБП",
        new[] { typeof(ScheduledTrigger) }, typeof(SendProtocolSettings))]
    public class ExportToAMMODTask : MskSchedulerExportTask<SendProtocolSettings>
    {
        // MskExportMode.ExportToAMMOD is passed to the base class, which carries out the actual
        // run.
        public ExportToAMMODTask(SvodSchedulerTaskDeps<SendProtocolSettings> deps) : base(deps, MskExportMode.ExportToAMMOD)
        {
        }
    }
}
