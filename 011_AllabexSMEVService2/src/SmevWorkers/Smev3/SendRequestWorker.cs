/*
 * Sends one pending outgoing SMEV 3 request per work cycle. The transport supplies the next
 * request for the current mode. The worker logs identifiers, builds a signed send request from the
 * stored data and applies a database-specific override. It then attaches and uploads any files,
 * sends the request and writes the outcome back to the transport as a state. If any step throws,
 * an error state is recorded on that request before the exception propagates.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Utils;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.WS.Smev3;
using Allabex.SMEV.WS.Smev3.Client;
using Allabex.SMEV.WS.Smev3.Wrapper;
using Allabex.SMEV.WS.SOAP;

namespace Allabex.SMEV.Service2.SmevWorkers.Smev3
{
    /// <inheritdoc cref="Smev3Worker{Smev3WorkerDeps}" />
    public class SendRequestWorker : Smev3Worker
    {
        /// <inheritdoc cref="Smev3Worker(Smev3WorkerDeps, Smev3WorkerContext)" />
        public SendRequestWorker(Smev3WorkerDeps deps, Smev3WorkerContext context) : base(deps, context)
        {
        }

        /// <inheritdoc cref="Smev3Worker.Name" />
        protected override string Name => "Послать запрос СМЭВ 3";

        /// <inheritdoc cref="Smev3Worker.GetLogStorePath" />
        protected override string GetLogStorePath()
        {
            // Logs are grouped per connection string name, so workers serving different databases
            // write to separate SendRequest folders.
            return Path.Combine(Context.LogStorePath, Context.DbConnectionStringName, "Smev3", "SendRequest");
        }

        /// <inheritdoc cref="Smev3Worker.InternalWorkAsync" />
        protected override async Task<bool> InternalWorkAsync(CancellationToken ct)
        {
            // True means a request was found and processed; exceptions from sending are not caught
            // here and reach the caller.
            return await SendRequestAsync(ct).ConfigureAwait(false);
        }

        private async Task<bool> SendRequestAsync(CancellationToken ct)
        {
            var transport = GetSmev3Transport();
            // A null result means nothing is queued for this mode, which ends the cycle without
            // touching any state.
            var requestToSend = await transport.GetRequestToSendAsync(ToSmev3EnvType(Context.Mode), ct).ConfigureAwait(false);
            if (requestToSend == null)
            {
                Logger.Info("Нет запроса для отправки.");
                // Flags the run as having nothing to log and returns false, so the caller can tell
                // that no work was done.
                EmptyLog = true;
                return false;
            }

            await SendRequestAsync(transport, requestToSend, ct).ConfigureAwait(false);
            return true;
        }

        private async Task SendRequestAsync(Smev3Transport transport, Smev3SendRequest requestToSend, CancellationToken ct)
        {
            try
            {
                Logger.Info($"Отправка исходящего запроса ИД: {requestToSend.Link}.");

                // The returned identifiers are only written to the log; the request's own
                // MessageId is checked separately below.
                var setMessageId = await SetMessageIdAsync(transport, requestToSend, ct).ConfigureAwait(false);

                Logger.Info($"SetMessageIdLink: {setMessageId.Link}.");
                Logger.Info($"SetMessageId: {setMessageId.MessageId}.");
                Logger.Info($"SetMessageIdOld: {setMessageId.MessageIdOld}.");
                Logger.Info($"SetMessageIdNew: {setMessageId.MessageIdNew}.");

                // A request without a MessageId cannot be sent, and throwing here routes it
                // through the catch block, which records an error state.
                if (requestToSend.MessageId == null) throw new NullReferenceException(nameof(requestToSend.MessageId));

                Logger.Info($"MessageIdRequest: {requestToSend.MessageId.Value}.");

                var request =
                    new Smev3SendRequestRequest
                    {
                        Certificate = Certificate,
                        MessageId = requestToSend.MessageId.Value,
                        ReferenceMessageId = requestToSend.ReferenceMessageId,
                        TransactionCode = requestToSend.TransactionCode,
                        NodeId = Context.NodeId,
                        EOL = requestToSend.EOL,
                        MessagePrimaryContent = requestToSend.GetMessagePrimaryContent(),
                        IsTestMessage = requestToSend.IsTestMessage
                    };

                // Runs after the request is built but before attachments, upload and sending,
                // because it may change the signing and NodeId settings used by those steps.
                await CrutchLipPhuAsync(request, ct).ConfigureAwait(false);

                var attachments = await transport.GetAttachmentsAsync(requestToSend.Link, ct).ConfigureAwait(false);
                // A null or empty attachment list leaves request.Attachments as the initializer
                // left it.
                if (attachments != null && attachments.Count > 0)
                {
                    // Every stored attachment is sent through the HTTP file exchange, with its
                    // Uuid passed as a string.
                    request.Attachments =
                        attachments.Select(attachment =>
                               new Smev3SendAttachment
                               {
                                   TransportType = Smev3TransportType.ExchangeFileHttp,
                                   Name = attachment.Name,
                                   Data = attachment.Data,
                                   UUID = attachment.Uuid.ToString()
                               })
                                   .ToList();
                    LogOutputAttachments(request.Attachments);
                }

                request.PrepareAttachments();

                // Files are uploaded before the message itself, so the send step runs only after
                // the upload completes.
                await UploadAttachmentsAsync(request, ct).ConfigureAwait(false);

                var sendRequest = await SendRequestAsync(request, ct).ConfigureAwait(false);
                var isSoapString = SoapHelper.IsSoapString(sendRequest.ResponseString);
                if (!isSoapString)
                {
                    Logger.ErrorFile("Ответ не SOAP сообщение.", "SendRequestResponse.txt", sendRequest.ResponseString, System.Text.Encoding.UTF8);
                }

                // A response that is not SOAP, or that carries SOAP faults, moves the request to
                // ErrorPolling and stores the raw response text; anything else marks it Sent.
                var state = (isSoapString == false || Smev3Helper.HasSoapFaults(sendRequest))
                                ? new Smev3SetState(requestToSend.Link, Smev3State.ErrorPolling, sendRequest.ResponseString)
                                : new Smev3SetState(requestToSend.Link, Smev3State.Sent);

                await transport.SetStateAsync(state).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                // Records the failure on the request first, then rethrows so the caller still sees
                // the error.
                await transport.SetStateAsync(requestToSend.Link, exception, "Ошибка при отправке запроса.").ConfigureAwait(false);
                throw;
            }
        }

        /// <summary>
        /// Takes effect only for the database whose marker matches "lipeckaya_oblast" under
        /// EqualsOIC, and only when the primary content's namespace matches the given URN. In that
        /// case signing is disabled and NodeId becomes "isPHU", carried in the header. A null
        /// MessagePrimaryContent yields a null namespace, and the request is left unchanged.
        /// </summary>
        private async Task CrutchLipPhuAsync(Smev3SendRequestRequest request, CancellationToken ct)
        {
            var dbMarker = await GetDbMarkerAsync(ct).ConfigureAwait(false);
            if (!DataExtension.EqualsOIC("lipeckaya_oblast", dbMarker)) return;

            if (DataExtension.EqualsOIC("urn://x-artefacts-fns-idern/root/1.0.0", request.MessagePrimaryContent?.NamespaceURI))
            {
                request.SigningDisabled = true;
                request.NodeId = "isPHU";
                request.NodeIdInHeader = true;
                Logger.Info($"SigningDisabled: {request.SigningDisabled}");
                Logger.Info("NodeId: " + request.NodeId);
                Logger.Info($"NodeIdInHeader: {request.NodeIdInHeader}");
            }
        }
    }
}
