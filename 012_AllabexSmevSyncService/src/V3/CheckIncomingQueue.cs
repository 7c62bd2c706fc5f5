/*
 * Requests incoming-queue statistics from SMEV 3 and stores the pending message counts of the
 * status and response queues in the shared SmevSync3 counters. Those counters are read and written
 * through Interlocked. No request is sent while either counter is above zero, so statistics are
 * fetched only once both have dropped to zero or below. A null reply, a body of the wrong type, a
 * missing statistics section or an empty queue list each end the pass without changing the
 * counters.
 */
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Allabex.SMU.DomainObjects.Data.Smev.Platform;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3;
using Allabex.SMU.DomainObjects.Data.Smev.v3;
using Allabex.SMU.DomainObjects.Utils;
using Body = Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Body;

namespace Allabex.Smev.Sync.Service.V3
{
    public class CheckIncomingQueue : Smev3ThreadBase
    {
        public CheckIncomingQueue(Smev3Mode mode) : base(mode, "Получить статистику входящей очереди СМЭВ 3") { }

        protected override void InternalProcess()
        {
            var respCount = Interlocked.Read(ref SmevSync3.ResponsesInQueue);
            var statusCount = Interlocked.Read(ref SmevSync3.StatusesInQueue);

            if (respCount > 0 || statusCount > 0) //Не получаем статистику, если осталось что-то в очереди
                return;

            Log("Вызов операции GetIncomingQueueStatistics ...");
            // The message is prepared without a certificate.
            Message message = SmevRequestHelper.PrepareGetIncomingQueueStatisticsMessage(
                SmevVersions.SubVersion(SMEV_VERSION), (X509Certificate2) null, Mode);

            Message result = SendMessage(message);
            if (result == null)
                return;

            if (!(result.Body is Body))
            {
                Log("Отсутствует тело SOAP сообщения");
                return;
            }

            var stat = ((Body) result.Body).GetIncomingQueueStatisticsResponse as GetIncomingQueueStatisticsResponse;

            if (stat == null)
            {
                Log("Отсутствует раздел GetIncomingQueueStatisticsResponse");
                return;
            }

            if (stat.QueueStatisticsList.Count == 0)
            {
                Log("Очереди ответов пусты");
                return;
            }

            // Queue names are matched as lower-cased substrings: a name containing both "status"
            // and "response" sets both counters, a name containing neither is only logged, and
            // with several matching queues the last one wins.
            foreach (var queue in stat.QueueStatisticsList.Cast<QueueStatistics>())
            {
                if (queue.QueueName.ToLower().Contains("status"))
                    Interlocked.Exchange(ref SmevSync3.StatusesInQueue, queue.PendingMessageNumber);
                if (queue.QueueName.ToLower().Contains("response"))
                    Interlocked.Exchange(ref SmevSync3.ResponsesInQueue, queue.PendingMessageNumber);
                Log(string.Format("Количество сообщений в очереди '{0}': {1}", queue.QueueName, queue.PendingMessageNumber));
            }
        }
    }
}
