/*
 * Scheduler registration for an export run. The class adds no members beyond its constructor and
 * relies entirely on MskSchedulerExportTask.
 */
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.Utils.Settings.EOD;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskSchedulerAttribute("Svod.ExportFMPrognoz", "Передача данных в \"ФМ Прогнозирование\"", "Передача данных в \"ФМ Прогнозирование\"",
        new[] { typeof(ScheduledTrigger) }, typeof(SendProtocolSettings))]
    public class ExportFMPrognozTask : MskSchedulerExportTask<SendProtocolSettings>
    {
        // MskExportMode.ExportFMPrognoz is the only value that sets this task apart from the other
        // MskSchedulerExportTask subclasses.
        public ExportFMPrognozTask(SvodSchedulerTaskDeps<SendProtocolSettings> deps) : base(deps, MskExportMode.ExportFMPrognoz)
        {
        }
    }
}
