/*
 * Takes one pending outgoing SMEV 3 response from the transport for the current mode, turns it
 * into a send request with any stored attachments, uploads those attachments, sends the request
 * and records the outcome back through the transport. InternalWorkAsync returns false when nothing
 * is waiting, after flagging the log as empty, and true once a send completes without throwing.
 * Any exception raised while sending is recorded against that response's Link and then rethrown to
 * the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.WS.Smev3.Wrapper;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.WS.SOAP;
using Allabex.SMEV.WS.Smev3;
using Allabex.SMEV.WS.Smev3.Client;
using Allabex.SMEV.WS.SOAP.Client;
#nullable enable

namespace Allabex.SMEV.Service2.SmevWorkers.Smev3
{
    public class SendResponseWorker : Smev3Worker
    {
        public SendResponseWorker(Smev3WorkerDeps deps, Smev3WorkerContext context) : base(deps, context)
        {
        }

        protected override string Name => "Послать ответ СМЭВ 3";

        /// <summary>
        /// Logs are split per database connection name, for example LogStorePath/&lt;connection
        /// name&gt;/Smev3/SendResponse.
        /// </summary>
        protected override string GetLogStorePath() => Path.Combine(Context.LogStorePath, Context.DbConnectionStringName, "Smev3", "SendResponse");

        protected override async Task<bool> InternalWorkAsync(CancellationToken ct)
        {
            return await SendResponseAsync(ct).ConfigureAwait(false);
        }

        private async Task<bool> SendResponseAsync(CancellationToken ct)
        {
            var transport = GetSmev3Transport();
            var responseToSend = await transport.GetResponseToSendAsync(ToSmev3EnvType(Context.Mode), ct)
                .ConfigureAwait(false);
            // A null result means no response is queued, so no transport call beyond the lookup is
            // made and the run reports false.
            if (responseToSend is null)
            {
                Logger.Info("Нет ответа для отправки.");
                EmptyLog = true;
                return false;
            }

            // Reaching this line means a response was found; true is returned only if the send
            // below does not throw.
            await SendResponseAsync(transport, responseToSend, ct).ConfigureAwait(false);
            return true;
        }

        private async Task SendResponseAsync(Smev3Transport transport, Smev3SendResponse responseToSend, CancellationToken ct)
        {
            try
            {
                Logger.Info($"Отправка исходящего ответа ИД: {responseToSend.Link}.");

                // The MessageId check further down reads responseToSend only after this call has
                // finished.
                var setMessageId = await SetMessageIdAsync(transport, responseToSend, ct).ConfigureAwait(false);

                Logger.Info($"SetMessageIdLink: {setMessageId.Link}.");
                Logger.Info($"SetMessageId: {setMessageId.MessageId}.");
                Logger.Info($"SetMessageIdOld: {setMessageId.MessageIdOld}.");
                Logger.Info($"SetMessageIdNew: {setMessageId.MessageIdNew}.");

                // A missing id throws here inside the try, so the catch records an error state for
                // this Link instead of sending.
                if (!responseToSend.MessageId.HasValue) throw new NullReferenceException(nameof(responseToSend.MessageId));
                Logger.Info($"MessageIdResponse: {responseToSend.MessageId.Value}.");
                
                var response =
                    new Smev3SendResponseRequest
                    {
                        Certificate = Certificate,
                        To = responseToSend.To,
                        MessageId = responseToSend.MessageId.Value,
                        ResponseType = responseToSend.ResponseType,
                        MessagePrimaryContent = responseToSend.GetMessagePrimaryContent(),
                        RejectCode = responseToSend.RejectCode,
                        RejectDescription = responseToSend.RejectDescription,
                        StatusCode = responseToSend.StatusCode,
                        StatusDescription = responseToSend.StatusDescription,
                        StatusParameter = responseToSend.StatusParameter
                    };

                var attachments = await transport.GetAttachmentsAsync(responseToSend.Link, ct).ConfigureAwait(false);
                // A null or empty attachment list leaves response.Attachments unset; otherwise
                // each stored attachment becomes a Base64 send attachment keyed by its Uuid as a
                // string.
                if (attachments != null && attachments.Count > 0)
                {
                    response.Attachments = attachments.Select(attachment =>
                        new Smev3SendAttachment
                        {
                            TransportType = Smev3TransportType.Base64,
                            Name = attachment.Name,
                            Data = attachment.Data,
                            UUID = attachment.Uuid.ToString()
                        }).ToList();

                    LogOutputAttachments(response.Attachments);
                }

                // Runs whether or not attachments were added, and before the upload and send that
                // follow.
                response.PrepareAttachments();

                await UploadAttachmentsAsync(response, ct).ConfigureAwait(false);

                Smev3Response sendResponse = await SendResponseAsync(response, ct).ConfigureAwait(false);

                var isSoapString = SoapHelper.IsSoapString(sendResponse.ResponseString);
                // A reply that is not SOAP is kept in full in SendResponseResponse.txt, encoded as
                // UTF-8.
                if (!isSoapString)
                {
                    Logger.ErrorFile("Ответ не SOAP сообщение.", "SendResponseResponse.txt", sendResponse.ResponseString, Encoding.UTF8);
                }

                // Sent is recorded only for a SOAP reply without SOAP faults; any other reply
                // yields SentWithInternalError together with the raw response text.
                var state =
                    isSoapString && !Smev3Helper.HasSoapFaults(sendResponse)
                        ? new Smev3SetState(responseToSend.Link, Smev3State.Sent)
                        : new Smev3SetState(responseToSend.Link, Smev3State.SentWithInternalError, sendResponse.ResponseString);

                await transport.SetStateAsync(state, ct).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                // This also catches failures of the SetStateAsync call above; the error state is
                // written first and the exception is then rethrown unchanged.
                await transport.SetStateAsync(responseToSend.Link, exception, "Ошибка при отправке ответа.", ct).ConfigureAwait(false);
                throw;
            }
        }
    }
}
