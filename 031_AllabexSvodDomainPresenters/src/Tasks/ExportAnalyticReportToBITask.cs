/*
 * Scheduled export task with no logic of its own. It declares its scheduler registration and
 * passes MskExportMode.ExportAnalyticReportToBI to MskSchedulerExportTask, so what a run does is
 * decided there.
 */
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.Utils.Settings.EOD;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// SendProtocolSettings in the attribute matches the generic settings type given to the base
    /// class.
    /// </summary>
    [TaskSchedulerAttribute("Svod.ExportAnalyticReportToBI.Auto", "Передача аналитического отчета в BI", "Передача аналитического отчета в BI",
        new[] { typeof(ScheduledTrigger) }, typeof(SendProtocolSettings))]
    public class ExportAnalyticReportToBITask : MskSchedulerExportTask<SendProtocolSettings>
    {
        public ExportAnalyticReportToBITask(SvodSchedulerTaskDeps<SendProtocolSettings> deps) : base(deps, MskExportMode.ExportAnalyticReportToBI)
        {
        }
    }
}
