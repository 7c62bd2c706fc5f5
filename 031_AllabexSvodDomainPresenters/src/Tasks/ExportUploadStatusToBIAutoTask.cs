/*
 * Scheduled export task with no members besides its constructor, configured with
 * SendProtocolSettings and a single ScheduledTrigger type.
 */
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.Utils.Settings.EOD;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskSchedulerAttribute("Svod.ExportUploadStatusToBIAuto.Auto", "Передача отчета о статусе выгрузки в BI", "Передача отчета о статусе выгрузки в BI",
        new[] { typeof(ScheduledTrigger) }, typeof(SendProtocolSettings))]
    public class ExportUploadStatusToBIAutoTask : MskSchedulerExportTask<SendProtocolSettings>
    {
        // The mode handed to MskSchedulerExportTask is MskExportMode.ExportUploadStatusToBI, which
        // the base acts on when the task runs.
        public ExportUploadStatusToBIAutoTask(SvodSchedulerTaskDeps<SendProtocolSettings> deps) : base(deps, MskExportMode.ExportUploadStatusToBI)
        {
        }
    }
}
