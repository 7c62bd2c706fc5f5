/*
 * Polls the SMEV 3 incoming response queue for this node and stores each response received. The
 * first attempt is a normal signed request. When it yields nothing, CrutchLipPhuAsync makes a
 * second, altered attempt only for one database marker. A valid response is saved with its
 * attachments and processed once file-storage attachments succeed. CheckGetResponseResponse then
 * decides, from context flags, the format check and links to outgoing messages, whether to
 * acknowledge it. The decision is always recorded through SetAckAsync.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.WS.Smev3.Wrapper;
using Allabex.SMEV.WS.SOAP;

namespace Allabex.SMEV.Service2.SmevWorkers.Smev3
{
    public class GetResponseWorker : Smev3Worker<GetSmev3WorkerDeps>
    {
        public GetResponseWorker(GetSmev3WorkerDeps deps, Smev3WorkerContext context) : base(deps, context)
        {

        }

        protected override string Name
        {
            get { return "Получение сообщений из входящей очереди ответов СМЭВ 3"; }
        }

        protected override string GetLogStorePath()
        {
            return Path.Combine(Context.LogStorePath, Context.DbConnectionStringName, "Smev3", "GetResponse");
        }

        protected override async Task<bool> InternalWorkAsync(CancellationToken ct)
        {
            var response = await GetResponseAsync(ct).ConfigureAwait(false);
            // False from both attempts sets EmptyLog so the cycle is logged as having no response.
            if (response) return true;
            Logger.Info("Нет ответа.");
            EmptyLog = true;
            return false;
        }

        private async Task<bool> GetResponseAsync(CancellationToken ct)
        {
            var response = await GetResponseAsync(false, ct).ConfigureAwait(false);
            if (response) return true;
            // The second attempt runs only when the first returned false, whether it found nothing
            // or failed.
            return await CrutchLipPhuAsync(ct).ConfigureAwait(false);
        }

        private async Task<bool> CrutchLipPhuAsync(CancellationToken ct)
        {
            var dbMarker = await GetDbMarkerAsync(ct).ConfigureAwait(false);
            // Any other marker ends the cycle with false without a second request.
            if (!DataExtension.EqualsOIC("lipeckaya_oblast", dbMarker)) return false;
            return await GetResponseAsync(true, ct).ConfigureAwait(false);
        }

        private async Task<bool> GetResponseAsync(bool crutchLipPhu, CancellationToken ct)
        {
            var messageFilter = new MessageFilter { NodeID = Context.NodeId };
            var getResponseRequest = new Smev3GetResponseRequest(Certificate, DateTime.Now, messageFilter);
            if (crutchLipPhu)
            {
                // This variant turns signing off, puts a fixed NodeId in the header instead of the
                // filter's node, and logs each setting.
                getResponseRequest.SigningDisabled = true;
                getResponseRequest.NodeId = "isPHU";
                getResponseRequest.NodeIdInHeader = true;
                Logger.Info($"SigningDisabled: {getResponseRequest.SigningDisabled}");
                Logger.Info("NodeId: " + getResponseRequest.NodeId);
                Logger.Info($"NodeIdInHeader: {getResponseRequest.NodeIdInHeader}");
            }
            // The base qualifier targets the inherited overload that takes the request object, not
            // this class's own GetResponseAsync overloads.
            var response = await base.GetResponseAsync(getResponseRequest, ct).ConfigureAwait(false);
            return await ProcessingSmev3ResponseAsync(response, ct).ConfigureAwait(false);
        }

        private async Task<bool> ProcessingSmev3ResponseAsync(WS.Smev3.Client.Smev3Response response, CancellationToken ct)
        {
            // Codes 400–599 count as a network error; a null HttpStatus skips straight to the SOAP
            // test.
            if (response.HttpStatus != null && response.HttpStatus.CodeInt >= 400 && response.HttpStatus.CodeInt < 600)
            {
                Logger.Error($"Сетевая ошибка. {response.HttpStatus}");
                return false;
            }
            if (!SoapHelper.IsSoapString(response.ResponseString))
            {
                // The raw body is saved to a UTF-8 file for inspection.
                Logger.ErrorFile($"Ответ не SOAP сообщение.",
                    "GetResponseResponse.txt", response.ResponseString, Encoding.UTF8);
                return false;
            }
            var getResponseResponse = Smev3ClientWrapper.GetResponseResponse(response);
            if (getResponseResponse == null)
            {
                return false;
            }
            return await ProcessingGetResponseResponseAsync(getResponseResponse, ct).ConfigureAwait(false);
        }

        private async Task<bool> ProcessingGetResponseResponseAsync(Smev3GetResponseResponse getResponseResponse, CancellationToken ct)
        {
            var transport = GetSmev3Transport();
            var responseSave = GetSmev3InResponseSave(getResponseResponse);
            // Saving first gives responseSave.Link, which the attachment saves and the ack record
            // use.
            await transport.InputResponseSaveAsync(responseSave, ct).ConfigureAwait(false);
            Logger.Info($"ИД входящего ответа: {responseSave.Link}.");
            await AttachmentsSaveAsync(transport, responseSave.Link, getResponseResponse.Attachments, ct).ConfigureAwait(false);
            var getFSAttachmentsSuccess = await FSAttachmentsSaveAsync(transport, responseSave.Link, getResponseResponse.FSAttachments, ct).ConfigureAwait(false);
            // Processing is started only after file-storage attachments succeed; the result of
            // saving inline attachments is not checked.
            if (getFSAttachmentsSuccess)
            {
                await transport.InputResponseProcessingAsync(responseSave, ct).ConfigureAwait(false);
            }
            var setAck = CheckGetResponseResponse(getResponseResponse, responseSave);
            if (setAck)
            {
                await AckAsync(true, getResponseResponse.MessageId, ct).ConfigureAwait(false);
            }
            await transport.SetAckAsync(responseSave.Link, setAck, ct).ConfigureAwait(false);
            // Returns true whenever a response was parsed, even if it was not acknowledged.
            return true;
        }

        private bool CheckGetResponseResponse(Smev3GetResponseResponse response, Smev3SaveInputResponse responseSave)
        {
            // The checks run in order: AckAllMessages accepts everything. Otherwise the format
            // must be recognised, after which AckUnknownMessages accepts it. Failing that, the
            // response needs a link to an outgoing message. Example: AckAll false, format
            // recognised, AckUnknown false, LinkOutRequest null, LinkOutResponse set → true.
            if (Context.AckAllMessages) return true;
            var formatIsOk = CheckXmlFormat(response);
            if (!formatIsOk) return false;
            if (Context.AckUnknownMessages) return true;
            var checkOutMessageSuccess = CheckOutMessage(responseSave);
            return checkOutMessageSuccess;
        }

        private static bool CheckOutMessage(Smev3SaveInputResponse responseSave)
        {
            // Reads the links from the same object already passed to InputResponseSaveAsync and
            // InputResponseProcessingAsync.
            return responseSave.LinkOutRequest != null || responseSave.LinkOutResponse != null;
        }

        private bool CheckXmlFormat(Smev3GetResponseResponse response)
        {
            // Only responses of type Response are format-checked; every other ResponseType passes
            // this check.
            if (response.ResponseType != Smev3ResponseType.Response) return true;
            var elements = new List<System.Xml.XmlElement> { response.MessagePrimaryContent };
            return elements.Select(Deps.FormatManager.GetFormatType).Any(type => type != null);
        }

        private Smev3SaveInputResponse GetSmev3InResponseSave(Smev3GetResponseResponse getResponseResponse)
        {
            var smev3EnvType = ToSmev3EnvType(Context.Mode);
            return GetSmev3InResponseSave(getResponseResponse, smev3EnvType);
        }

        public static Smev3SaveInputResponse GetSmev3InResponseSave(Smev3GetResponseResponse getResponseResponse,
            Smev3EnvType smev3EnvType)
        {
            var saveIn = new Smev3SaveInputResponse
            {
                EnvType = smev3EnvType,
                ResponseType = getResponseResponse.ResponseType,
                MessageId = getResponseResponse.MessageId,
                OriginalMessageId = getResponseResponse.OriginalMessageId,
                OriginalTransactionCode = getResponseResponse.OriginalTransactionCode,
                ReferenceMessageId = getResponseResponse.ReferenceMessageId,
                RejectionCode = getResponseResponse.RejectionCode,
                RejectionDescription = getResponseResponse.RejectionDescription,
                StatusCode = getResponseResponse.StatusCode,
                StatusDescription = getResponseResponse.StatusDescription,
                StatusParameter = getResponseResponse.StatusParameter,
                ApsOriginalMessageId = getResponseResponse.ApsOriginalMessageId,
                ApsStatusCategory = getResponseResponse.ApsStatusCategory,
                ApsStatusDetails = getResponseResponse.ApsStatusDetails,
                ApsFaultCode = getResponseResponse.ApsFaultCode,
                ApsFaultDescription = getResponseResponse.ApsFaultDescription
            };
            // MessagePrimaryContent may be null here, so OuterXml is copied only when present and
            // the saved field is otherwise left unset.
            if (getResponseResponse.MessagePrimaryContent != null)
            {
                saveIn.MessagePrimaryContent = getResponseResponse.MessagePrimaryContent.OuterXml;
            }
            return saveIn;
        }
    }
}
