/*
 * Scheduled export task that only declares its registration, with ScheduledTrigger as its trigger
 * and SendProtocolSettings as its settings type.
 */
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.Utils.Settings.EOD;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskSchedulerAttribute("Svod.ExportAudit", "Передача данных аудита пользователей", "Передача данных аудита пользователей",
        new[] { typeof(ScheduledTrigger) }, typeof(SendProtocolSettings))]
    public class ExportAuditTask : MskSchedulerExportTask<SendProtocolSettings>
    {
        // The whole behaviour is chosen by MskExportMode.ExportAudit, which is handed to the
        // MskSchedulerExportTask base.
        public ExportAuditTask(SvodSchedulerTaskDeps<SendProtocolSettings> deps) : base(deps, MskExportMode.ExportAudit)
        {
        }
    }
}
