/*
 * Scheduled export task that only declares its registration, using ScheduledTrigger and the
 * RemoteMessagingSettings settings type.
 */
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskSchedulerAttribute("Svod.ExportToAM.Auto", "Передача отчетов в АМ АСУ ГФ", "Передача отчетов в АМ АСУ ГФ",
        new[] { typeof(ScheduledTrigger) }, typeof(RemoteMessagingSettings))]
    public class ExportToAMTask : MskSchedulerExportTask<RemoteMessagingSettings>
    {
        // The base MskSchedulerExportTask receives MskExportMode.ExportToAM and performs all of
        // the work.
        public ExportToAMTask(SvodSchedulerTaskDeps<RemoteMessagingSettings> deps) : base(deps, MskExportMode.ExportToAM)
        {
        }
    }
}
