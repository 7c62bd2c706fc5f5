/*
 * Polls the SMEV 3 incoming request queue once per work cycle, filtered by the context's node id,
 * and turns each reply into a stored incoming request. Control runs InternalWorkAsync → GetRequest
 * → ProcessingSmev3Response → ProcessingGetRequestResponse. Any step that finds no usable message
 * returns false, and InternalWorkAsync then sets EmptyLog. A usable request is saved through the
 * transport, then its inline and file-storage attachments are saved under the new link. It is
 * acknowledged only when its primary content matches a format known to the FormatManager, and the
 * ack decision is recorded against the link either way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.WS.Smev3.Wrapper;
using Allabex.SMEV.WS.SOAP;

namespace Allabex.SMEV.Service2.SmevWorkers.Smev3
{
    public class GetRequestWorker : Smev3Worker<GetSmev3WorkerDeps>
    {
        public GetRequestWorker(GetSmev3WorkerDeps deps, Smev3WorkerContext context) : base(deps, context)
        {

        }

        protected override string Name
        {
            get { return "Получение сообщений из входящей очереди запросов СМЭВ 3"; }
        }

        protected override string GetLogStorePath()
        {
            // Path.Combine nests the folders, e.g. LogStorePath "C:\logs" and connection name
            // "Main" give "C:\logs\Main\Smev3\GetRequest".
            return Path.Combine(Context.LogStorePath, Context.DbConnectionStringName, "Smev3", "GetRequest");
        }

        protected override async Task<bool> InternalWorkAsync(CancellationToken ct)
        {
            var request = await GetRequest(ct).ConfigureAwait(false);
            // True means a request was received and handled, even if it was not acknowledged;
            // false also covers network and parsing failures, which are logged as "no request"
            // too.
            if (request) return true;
            Logger.Info("Нет входящего запроса.");
            EmptyLog = true;
            return false;
        }

        private async Task<bool> GetRequest(CancellationToken ct)
        {
            // DateTime.Now is local time and is passed as the request timestamp; the filter limits
            // the queue to this node.
            var messageFilter = new MessageFilter { NodeID = Context.NodeId };
            var response = await GetRequestAsync(DateTime.Now, messageFilter, ct).ConfigureAwait(false);
            // This path always allows acknowledgement; whether it happens is decided later by the
            // format check.
            return await ProcessingSmev3Response(response, true, ct).ConfigureAwait(false);
        }

        private async Task<bool> ProcessingSmev3Response(WS.Smev3.Client.Smev3Response response, bool ack, CancellationToken ct)
        {
            // Codes 400–599 count as a network error; a null HttpStatus skips this check and falls
            // through to the SOAP test.
            if (response.HttpStatus != null && response.HttpStatus.CodeInt >= 400 && response.HttpStatus.CodeInt < 600)
            {
                Logger.Error($"Сетевая ошибка. {response.HttpStatus}");
                return false;
            }
            if (!SoapHelper.IsSoapString(response.ResponseString))
            {
                // The raw body is written to a UTF-8 file so a non-SOAP reply can be inspected.
                Logger.ErrorFile($"Ответ не SOAP сообщение.", "GetRequestResponse.txt", response.ResponseString, Encoding.UTF8);
                return false;
            }
            var getRequestResponse = Smev3ClientWrapper.GetRequestResponse(response);
            // A null result from the wrapper ends the cycle as "no request" without further
            // logging here.
            if (getRequestResponse == null)
            {
                return false;
            }

            return await ProcessingGetRequestResponse(getRequestResponse, ack, ct).ConfigureAwait(false);
        }

        private async Task<bool> ProcessingGetRequestResponse(Smev3GetRequestResponse getRequestResponse, bool ack,
            CancellationToken ct)
        {
            var transport = GetSmev3Transport();
            var requestSave = GetSmev3InRequestSave(getRequestResponse);
            // The request must be saved first because requestSave.Link, used for attachments and
            // the ack record, is read after this call.
            await transport.InputRequestSaveAsync(requestSave, ct).ConfigureAwait(false);
            Logger.Info($"ИД входящего запроса: {requestSave.Link}.");
            await AttachmentsSaveAsync(transport, requestSave.Link, getRequestResponse.Attachments, ct).ConfigureAwait(false);
            var getFSAttachmentsSuccess = await FSAttachmentsSaveAsync(transport, requestSave.Link, getRequestResponse.FSAttachments, ct).ConfigureAwait(false);
            // Processing is started only when file-storage attachments succeeded; the result of
            // saving inline attachments is not checked.
            if (getFSAttachmentsSuccess)
            {
                await transport.InputRequestProcessingAsync(requestSave, ct).ConfigureAwait(false);
            }
            var checkGetRequestResponse = CheckGetRequestResponse(getRequestResponse);
            // The caller's ack flag and the format check must both be true before an
            // acknowledgement is sent.
            var setAck = ack && checkGetRequestResponse;
            if (setAck)
            {
                await AckAsync(true, getRequestResponse.MessageId, ct).ConfigureAwait(false);
            }
            // Runs in both cases, so the stored request always records whether it was
            // acknowledged.
            await transport.SetAckAsync(requestSave.Link, setAck, ct).ConfigureAwait(false);
            return true;
        }

        private bool CheckGetRequestResponse(Smev3GetRequestResponse response)
        {
            return CheckXmlFormat(response);
        }

        private bool CheckXmlFormat(Smev3GetRequestResponse response)
        {
            var elements = new List<System.Xml.XmlElement> { response.MessagePrimaryContent };
            // With one element, this is true exactly when GetFormatType returns a non-null type
            // for MessagePrimaryContent.
            return elements.Select(Deps.FormatManager.GetFormatType).Any(type => type != null);
        }

        private Smev3SaveInputRequest GetSmev3InRequestSave(Smev3GetRequestResponse getRequestResponse)
        {
            var smev3EnvType = ToSmev3EnvType(Context.Mode);
            return GetSmev3InRequestSave(getRequestResponse, smev3EnvType);
        }

        /// <summary>
        /// Static, so the mapping can be used without a worker instance; MessagePrimaryContent must
        /// be non-null because OuterXml is read unguarded.
        /// </summary>
        public static Smev3SaveInputRequest GetSmev3InRequestSave(Smev3GetRequestResponse getRequestResponse,
            Smev3EnvType smev3EnvType)
        {
            var saveIn = new Smev3SaveInputRequest
            {
                EnvType = smev3EnvType,
                MessageId = getRequestResponse.MessageId,
                ReferenceMessageId = getRequestResponse.ReferenceMessageId,
                TransactionCode = getRequestResponse.TransactionCode,
                NodeId = getRequestResponse.NodeId,
                EOL = getRequestResponse.EOL,
                MessagePrimaryContent = getRequestResponse.MessagePrimaryContent.OuterXml,
                IsTestMessage = getRequestResponse.IsTestMessage,
                ReplyTo = getRequestResponse.ReplyTo
            };
            return saveIn;
        }
    }
}
