/*
 * Runs one SMEV 3 status poll, and only when the shared counter of queued statuses is above zero.
 * It builds and sends a GetStatus message and walks the reply down to the async processing status.
 * For a REJECT category it looks up the original message id to find the stored record, saves the
 * reject result with its details and marks the record rejected. The counter drops by one once a
 * reply with a GetStatusResponse is handled; every earlier return leaves it unchanged, so a later
 * run tries again.
 */
using System.Threading;
using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.Adapters.List.Smev;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3;
using Allabex.SMU.DomainObjects.Data.Smev.v3;
using Allabex.SMU.DomainObjects.Logging;
using Allabex.SMU.DomainObjects.Utils;
using Allabex.SMU.Utils;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Logging.Nlog;
using Allabex.SMU.Utils.Utils;
using Allabex.Webservice.Lib;
using Allabex.Webservice.Lib.Linq;

namespace Allabex.Smev.Sync.Service.V3
{
    public class GetRequestStatus : Smev3ThreadBase
    {
        public GetRequestStatus(Smev3Mode mode)
            : base(mode, "Проверка очереди статусов в СМЭВ 3")
        {
            
        }

        protected override void InternalProcess()
        {
            // Interlocked.Read gives an untorn read of the 64-bit counter even in 32-bit
            // processes, where other threads may change it at the same time.
            var statusesInQueue = Interlocked.Read(ref SmevSync3.StatusesInQueue);

            if (statusesInQueue == 0)
            {
                return;
            }

            var requestMessage = SmevRequestHelper.PrepareGetStatusMessage(SmevVersions.SubVersion(SMEV_VERSION), SIGNATURE_CERT, Mode);

            Log("Вызов операции GetStatus ...");

            var resultMessage = SendMessage(requestMessage);

            if (resultMessage == null)
            {
                return;
            }

            var body = resultMessage.Body as Body;

            if (body == null)
            {
                Log("Отсутствует тело soap сообщения");
                return;
            }

            var getStatusResponse = body.GetStatusResponse as GetStatusResponse;

            if (getStatusResponse == null)
            {
                Log("Отсутствует раздел GetStatusResponse");
                return;
            }

            var smevAsyncProcessingMessage = getStatusResponse.SmevAsyncProcessingMessage as SmevAsyncProcessingMessage;

            if (smevAsyncProcessingMessage != null)
            {
                var asyncProcessingStatusData = smevAsyncProcessingMessage.AsyncProcessingStatusData as AsyncProcessingStatusData;

                if (asyncProcessingStatusData != null)
                {
                    var asyncProcessingStatus = asyncProcessingStatusData.AsyncProcessingStatus as AsyncProcessingStatus;

                    // Only the REJECT category leads to database work; any other category, or a
                    // missing status, falls through to the decrement.
                    if (asyncProcessingStatus != null && asyncProcessingStatus.StatusCategory == SMU.DomainObjects.Data.Smev.Platform.V3.Basic.InteractionStatus.REJECT)
                    {
                        var active = Singleton.GetInstanse<ComeAdapter>();

                        var commandArgs = CommandArgumentsBuilder
                            .Create(asyncProcessingStatus.OriginalMessageId);

                        var dataResult = DomainProxy<DataResult>.ExecuteCommand(active.GetComeInfo, commandArgs);
                            
                        // Link and entity id come from the first row of the first table. A link of
                        // 0 or an empty entity id means the message id matched no record.
                        var link = DataSetUtils.GetCellValue(dataResult.Data, 0, 0, DataFields.LINK).To<int>();
                        var entity_id = DataSetUtils.GetCellValue(dataResult.Data, 0, 0, DataFields.ENTITY_ID);

                        if(link == 0 || entity_id.IsNullOrDBNullOrEmpty())
                        {
                            var error = string.Format("Не удалось распознать ответ по MessageId: {0}", asyncProcessingStatus.OriginalMessageId);
                            Log(error);
                            // Returning here skips the decrement, so the counter still counts this
                            // status.
                            return;
                        }

                        // The same arguments (link, result field, the reject value and the status
                        // details) are passed to both the save and the reject commands.
                        commandArgs = CommandArgumentsBuilder.Create(link, DataFields.COME_RESULT, "reject", asyncProcessingStatus.StatusDetails);

                        DomainProxy<BaseResult>.ExecuteCommand(active.SaveComeWithoutTable, commandArgs);

                        DomainProxy<EmptyResult>.ExecuteCommand(active.RejectCome, commandArgs);
                    }
                }
            }            

            Interlocked.Decrement(ref SmevSync3.StatusesInQueue);
        }
    }
}
