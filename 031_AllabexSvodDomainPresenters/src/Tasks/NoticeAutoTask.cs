/*
 * Scheduled task that asks the save-data proxy to create notices for its data source. The work is
 * done by SaveNoticeAutoAsync; the task adds only its scheduler registration and the
 * RemoteMessagingSettings type.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Scheduler;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskScheduler("Svod.Notice.Auto", "Создание уведомлений", "Создание уведомлений", new[] { typeof(ScheduledTrigger) }, typeof(RemoteMessagingSettings), true, null, false, false)]
    public class NoticeAutoTask : SvodSchedulerTask<RemoteMessagingSettings>
    {
        private readonly SaveDataProxy m_saveDataProxy;

        public NoticeAutoTask(SvodSchedulerTaskDeps<RemoteMessagingSettings> deps, SaveDataProxy saveDataProxy) : base(deps)
        {
            m_saveDataProxy = saveDataProxy;
        }

        public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {
            // Exceptions from the proxy are not caught in this method.
            await m_saveDataProxy.SaveNoticeAutoAsync(DataSource, cancellationToken).ConfigureAwait(false);
        }
    }
}
