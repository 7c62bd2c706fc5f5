/*
 * Scheduled export task that declares only its registration, using RemoteMessagingSettings, and
 * leaves the run to MskSchedulerExportTask.
 */
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskSchedulerAttribute("Svod.SendMQFM.Auto", "Передача данных в систему финансового менеджмента", "Передача данных в систему финансового менеджмента",
        new[] { typeof(ScheduledTrigger) }, typeof(RemoteMessagingSettings))]
    public class SendMQFMTask : MskSchedulerExportTask<RemoteMessagingSettings>
    {
        // MskExportMode.SendMQFM is the only value that sets this task apart from the other export
        // tasks.
        public SendMQFMTask(SvodSchedulerTaskDeps<RemoteMessagingSettings> deps) : base(deps, MskExportMode.SendMQFM)
        {
        }
    }
}
