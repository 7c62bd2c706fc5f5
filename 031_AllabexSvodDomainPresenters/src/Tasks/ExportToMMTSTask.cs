/*
 * Scheduled export task that declares its registration with SendProtocolSettings and otherwise
 * relies completely on MskSchedulerExportTask.
 */
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.Utils.Settings.EOD;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskSchedulerAttribute("Svod.ExportToMMTS.Auto", "Передача информации по активным выгрузкам в ММТС",
        "Передача информации по активным выгрузкам в ММТС",
        new[] { typeof(ScheduledTrigger) }, typeof(SendProtocolSettings))]
    public class ExportToMMTSTask : MskSchedulerExportTask<SendProtocolSettings>
    {
        // MskExportMode.ExportToMMTS is the single value that makes this task differ from its
        // sibling export tasks.
        public ExportToMMTSTask(SvodSchedulerTaskDeps<SendProtocolSettings> deps) : base(deps,
            MskExportMode.ExportToMMTS)
        {
        }
    }
}
