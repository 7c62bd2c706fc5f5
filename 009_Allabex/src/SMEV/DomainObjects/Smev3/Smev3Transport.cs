using System.Data;
using System.Reflection;
using System.Xml.Serialization;
using Allabex.Core.DomainObjects;
using Allabex.DbClient;

namespace Allabex.SMEV.DomainObjects.Smev3
{
    /// <summary>
    /// The SMEV 3 message store of one database: every call goes to the transport adapter with the
    /// connection settings this transport was made for.
    /// </summary>
    public class Smev3Transport
    {
        private readonly ConnectionSettings m_connectionSettings;
        private readonly Smev3TransportAdapter m_adapter;

        public Smev3Transport(ConnectionSettings connectionSettings, Smev3TransportAdapter adapter)
        {
            m_connectionSettings = connectionSettings;
            m_adapter = adapter;
        }

        /// <summary>
        /// Stores an outgoing request with its attachments; with send set, queues it for sending.
        /// </summary>
        public async Task OutputRequestSaveAsync(Smev3SaveOutputRequest requestSave, bool send, CancellationToken ct = default)
        {
            await m_adapter.OutputRequestSaveAsync(m_connectionSettings, requestSave, ct).ConfigureAwait(false);
            if (send)
                await SetStateAsync(requestSave.Link, Smev3State.NotSend, null, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Stores an outgoing response with its attachments; with send set, queues it for sending.
        /// </summary>
        public async Task OutputResponseSaveAsync(Smev3SaveOutputResponse responseSave, bool send, CancellationToken ct = default)
        {
            await m_adapter.OutputResponseSaveAsync(m_connectionSettings, responseSave, ct).ConfigureAwait(false);
            if (send)
                await SetStateAsync(responseSave.Link, Smev3State.NotSend, null, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Stores a response with content to the incoming request.
        /// </summary>
        public Task OutputResponseSaveAsync(int link, int linkInRequest, string content, bool send, CancellationToken ct = default)
        {
            return OutputResponseSaveAsync(new Smev3SaveOutputResponse(link, linkInRequest, content), send, ct);
        }

        /// <summary>
        /// Stores a rejection of the incoming request.
        /// </summary>
        public Task OutputResponseSaveAsync(int link, int linkInRequest, string rejectCode, string rejectDescription, bool send, CancellationToken ct = default)
        {
            return OutputResponseSaveAsync(new Smev3SaveOutputResponse(link, linkInRequest, rejectCode, rejectDescription), send, ct);
        }

        /// <summary>
        /// Stores a rejection of the incoming request; the code is stored as its SMEV name.
        /// </summary>
        public Task OutputResponseSaveAsync(int link, int linkInRequest, Smev3RejectCode rejectCode, string rejectDescription, bool send, CancellationToken ct = default)
        {
            return OutputResponseSaveAsync(link, linkInRequest, GetXmlName(rejectCode), rejectDescription, send, ct);
        }

        /// <summary>
        /// Stores a status response to the incoming request.
        /// </summary>
        public Task OutputResponseSaveAsync(int link, int linkInRequest, string statusCode, string statusDescription, string statusParameter, bool send, CancellationToken ct = default)
        {
            return OutputResponseSaveAsync(new Smev3SaveOutputResponse(link, linkInRequest, statusCode, statusDescription, statusParameter), send, ct);
        }

        private static string GetXmlName(Enum value)
        {
            var name = value.ToString();
            var attribute = value.GetType().GetField(name)?.GetCustomAttribute<XmlEnumAttribute>();
            return attribute?.Name ?? name;
        }

        public Task InputRequestSaveAsync(Smev3SaveInputRequest requestSave, CancellationToken ct = default)
        {
            return m_adapter.InputRequestSaveAsync(m_connectionSettings, requestSave, ct);
        }

        public Task InputResponseSaveAsync(Smev3SaveInputResponse responseSave, CancellationToken ct = default)
        {
            return m_adapter.InputResponseSaveAsync(m_connectionSettings, responseSave, ct);
        }

        /// <summary>
        /// Hands the stored incoming request on for processing.
        /// </summary>
        public Task InputRequestProcessingAsync(Smev3SaveInputRequest requestSave, CancellationToken ct = default)
        {
            return SetStateToProcessing(requestSave.Link, ct);
        }

        /// <summary>
        /// Hands the stored incoming response on for processing.
        /// </summary>
        public Task InputResponseProcessingAsync(Smev3SaveInputResponse responseSave, CancellationToken ct = default)
        {
            return SetStateToProcessing(responseSave.Link, ct);
        }

        /// <summary>
        /// Puts a stored incoming message in the queue for processing.
        /// </summary>
        public Task SetStateToProcessing(int link, CancellationToken ct = default)
        {
            return SetStateAsync(link, Smev3State.ToProcessing, null, ct);
        }

        public Task SetStateAsync(Smev3SetState state, CancellationToken ct = default)
        {
            return m_adapter.SetStateAsync(m_connectionSettings, state, ct);
        }

        public Task SetStateAsync(int link, Smev3State state, string message, CancellationToken ct = default)
        {
            return SetStateAsync(new Smev3SetState(link, state, message), ct);
        }

        /// <summary>
        /// Sets the Error state with the message, and the exception text as the note.
        /// </summary>
        public Task SetStateAsync(int link, Exception exception, string message, CancellationToken ct = default)
        {
            return SetStateAsync(new Smev3SetState(link, Smev3State.Error, message, exception?.ToString()), ct);
        }

        public Task SetInfoTypeAsync(int link, Smev3InfoType infoType, CancellationToken ct = default)
        {
            return m_adapter.SetInfoTypeAsync(m_connectionSettings, new Smev3SetInfoType { Link = link, InfoType = infoType }, ct);
        }

        public Task<Smev3SetMessageIdResult> SetMessageIdAsync(int link, Guid messageId, CancellationToken ct = default)
        {
            return m_adapter.SetMessageIdAsync(m_connectionSettings, new Smev3SetMessageId { Link = link, MessageId = messageId }, ct);
        }

        public Task SetAckAsync(int link, bool ack, CancellationToken ct = default)
        {
            return m_adapter.SetAckAsync(m_connectionSettings, new Smev3SetAck { Link = link, Ack = ack }, ct);
        }

        public Task<Smev3SendRequest> GetRequestToSendAsync(Smev3EnvType envType, CancellationToken ct = default)
        {
            return m_adapter.GetRequestToSendAsync(m_connectionSettings, envType, ct);
        }

        public Task<Smev3SendResponse> GetResponseToSendAsync(Smev3EnvType envType, CancellationToken ct = default)
        {
            return m_adapter.GetResponseToSendAsync(m_connectionSettings, envType, ct);
        }

        /// <summary>
        /// The given incoming message, or with null the next one queued for processing.
        /// </summary>
        public Task<Smev3InputMessage> GetInputMessageAsync(int? linkInputMessage, CancellationToken ct = default)
        {
            return m_adapter.GetInputMessageAsync(m_connectionSettings, linkInputMessage, ct);
        }

        public Task<HtmlResult> AttachmentsSaveAsync(List<Smev3SaveAttachment> attachments, CancellationToken ct = default)
        {
            return m_adapter.AttachmentsSaveAsync(m_connectionSettings, attachments, ct);
        }

        public Task<Smev3Attachments> GetAttachmentsAsync(int linkUp, CancellationToken ct = default)
        {
            return m_adapter.GetAttachmentsAsync(m_connectionSettings, linkUp, ct);
        }

        /// <summary>
        /// Attachments for the service: large ones are written to files under tempPath.
        /// </summary>
        public Task<Smev3Attachments> GetAttachmentsServiceAsync(int linkUp, string tempPath, CancellationToken ct = default)
        {
            return m_adapter.GetAttachmentsServiceAsync(m_connectionSettings, linkUp, tempPath, ct);
        }

        /// <summary>
        /// Renames attachments; the table has the columns link and new_name.
        /// </summary>
        public Task UpdateAttachmentNamesAsync(DataTable table, CancellationToken ct = default)
        {
            return m_adapter.UpdateAttachmentNamesAsync(m_connectionSettings, table, ct);
        }

        public Task DeleteAttachmentsAsync(int link, CancellationToken ct = default)
        {
            return m_adapter.DeleteAttachmentsAsync(m_connectionSettings, link, ct);
        }
    }
}
