/*
 * Imports a calendar on a schedule through message-queue and load-data services. The task resolves
 * an MQModel in "MSC_CALENDAR" mode, builds it and reads one message. It then passes the message's
 * Data to LoadDataProxy.MscCalendarAsync with code 2. On any failure it passes the exception
 * message with code 3 instead, then rethrows so the scheduler sees the error.
 */
using System.Threading.Tasks;
using System.Threading;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using System;
using Allabex.Core.DomainModels.Triggers;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskSchedulerAttribute(
        "Svod.ImportMscCalendar.Auto",
        "Импорт Производственного календаря",
        "Импорт Производственного календаря",
        new[] { typeof(ScheduledTrigger) },
        typeof(RemoteMessagingSettings),
        automationItem: true
    )]
    public class ImportMscCalendar : SvodSchedulerTask<RemoteMessagingSettings>
    {
        private readonly LoadDataProxy m_loadDataProxy;

        public ImportMscCalendar(SvodSchedulerTaskDeps<RemoteMessagingSettings> deps, LoadDataProxy loadDataProxy) : base(deps)
        {
            this.m_loadDataProxy = loadDataProxy;
        }

        public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {
            try
            {
                var identifier = new MQIdentifier { Mode = "MSC_CALENDAR" };

                var model = await SvodStaticModelProvider.ResolveModelAsync<MQModel>(DataSource, identifier, cancellationToken);

                // The model must be built before ReadMessageAsync is called.
                await model.BuildAsync(null, cancellationToken).ConfigureAwait(false);
                var report = await model.ReadMessageAsync(cancellationToken).ConfigureAwait(false);
                await m_loadDataProxy.MscCalendarAsync(DataSource, 2, report.Data, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Records the failure through the same proxy call before rethrowing. If this call
                // itself throws, that exception replaces the original one.
                await m_loadDataProxy.MscCalendarAsync(DataSource, 3, ex.Message, cancellationToken).ConfigureAwait(false);
                throw;
            }
        }
    }
}
