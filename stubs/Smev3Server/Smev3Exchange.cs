// Stands in for the outside SMEV 3 message exchange server: the exchange itself. It keeps in memory
//  - requests sent by consumers (SendRequest) until a provider takes and acknowledges them (GetRequest,
//    Ack); a message taken but not acknowledged comes back after the redelivery time;
//  - responses sent by providers (SendResponse, addressed by the request's ReplyTo) until the consumer
//    who sent the request, from the same node, takes and acknowledges them (GetResponse, Ack);
//  - status messages for the senders (GetStatus): "messageIsDelivered" / "requestIsRejectedBySmev" when
//    the receiver acknowledges (or refuses) a request or response, "responseIsAcceptedBySmev" when a
//    response is queued.
// A caller is known by the certificate in its CallerInformationSystemSignature (none: an unsigned
// caller). Attachments travel in the message (AttachmentContentList) or through the file storage (the
// folder FtpRoot shared with the FTP stand-in): the sender puts the file into <uuid>/ and names the uuid
// in RefAttachmentHeaderList; the receiver gets FSAttachmentsList entries with the storage login.
// Wrong input gets a SOAP fault.
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;

namespace Smev3ServerStub
{
    public class Smev3Exchange
    {
        private const string TypesPrefix = "urn://x-artefacts-smev-gov-ru/services/message-exchange/types/";
        private static readonly XNamespace Ds = "http://www.w3.org/2000/09/xmldsig#";

        private readonly object m_sync = new();
        private readonly List<QueuedMessage> m_messages = new();
        private readonly List<StatusMessage> m_statuses = new();
        private readonly string m_ftpRoot;
        private readonly string m_ftpUser;
        private readonly string m_ftpPassword;
        private readonly TimeSpan m_redelivery;

        public Smev3Exchange(string version, string ftpRoot, string ftpUser, string ftpPassword, TimeSpan redelivery)
        {
            if (version != "1.1" && version != "1.2" && version != "1.3")
                throw new ArgumentException($"Unknown SMEV 3 version \"{version}\".", nameof(version));
            Version = version;
            m_ftpRoot = ftpRoot;
            m_ftpUser = ftpUser;
            m_ftpPassword = ftpPassword;
            m_redelivery = redelivery;
        }

        public string Version { get; }

        private XNamespace T => TypesPrefix + Version;
        private XNamespace B => TypesPrefix + "basic/" + Version;
        private XNamespace F => TypesPrefix + "faults/" + Version;

        public (XElement Envelope, bool IsFault) Handle(SoapMessage message)
        {
            var body = message.BodyElement;
            try
            {
                if (body == null)
                    throw new ExchangeFault("InvalidContent", "Пустое тело SOAP-сообщения.");
                if (body.Name.Namespace != T)
                    throw new ExchangeFault("InvalidContent", $"Неизвестное пространство имен \"{body.Name.NamespaceName}\": сервис работает с версией {Version}.");
                var caller = GetCaller(body);
                XElement reply;
                lock (m_sync)
                {
                    reply = body.Name.LocalName switch
                    {
                        "SendRequestRequest" => SendRequest(body, caller),
                        "SendResponseRequest" => SendResponse(body, caller),
                        "GetRequestRequest" => GetRequest(body),
                        "GetResponseRequest" => GetResponse(body, caller),
                        "GetStatusRequest" => GetStatus(caller),
                        "AckRequest" => Ack(body, caller),
                        _ => throw new ExchangeFault("InvalidContent", $"Неизвестная операция \"{body.Name.LocalName}\".")
                    };
                }
                return (message.Reply(reply), false);
            }
            catch (ExchangeFault fault)
            {
                return (message.Fault(fault.Message, new XElement(F + fault.Code, new XElement(F + "Description", fault.Message))), true);
            }
        }

        #region Operations

        private XElement SendRequest(XElement body, string caller)
        {
            var data = body.Element(T + "SenderProvidedRequestData")
                ?? throw new ExchangeFault("InvalidContent", "Нет элемента SenderProvidedRequestData.");
            var messageId = GetMessageId(data);
            var content = data.Element(B + "MessagePrimaryContent")?.Elements().FirstOrDefault()
                ?? throw new ExchangeFault("InvalidContent", "Нет содержимого запроса (MessagePrimaryContent).");
            var message = new QueuedMessage
            {
                Kind = MessageKind.Request,
                MessageId = messageId,
                Sender = caller,
                SenderNode = (string)data.Element(T + "NodeID") ?? string.Empty,
                Data = new XElement(data),
                ContentNamespace = content.Name.NamespaceName,
                ContentLocalName = content.Name.LocalName,
                Attachments = GetAttachments(body),
                FileAttachments = GetFileAttachments(data),
            };
            m_messages.Add(message);
            return new XElement(T + "SendRequestResponse", Metadata(message, "requestIsQueued"));
        }

        private XElement SendResponse(XElement body, string caller)
        {
            var data = body.Element(T + "SenderProvidedResponseData")
                ?? throw new ExchangeFault("InvalidContent", "Нет элемента SenderProvidedResponseData.");
            var messageId = GetMessageId(data);
            var to = (string)data.Element(T + "To");
            var request = m_messages.FirstOrDefault(m => m.Kind == MessageKind.Request && m.ReplyTo == to)
                ?? throw new ExchangeFault("InvalidContent", $"Адрес ответа \"{to}\" не найден.");
            var message = new QueuedMessage
            {
                Kind = MessageKind.Response,
                MessageId = messageId,
                Sender = caller,
                Recipient = request.Sender,
                RecipientNode = request.SenderNode,
                OriginalMessageId = request.MessageId,
                Data = new XElement(data),
                Attachments = GetAttachments(body),
                FileAttachments = GetFileAttachments(data),
            };
            m_messages.Add(message);
            AddStatus(caller, messageId, "responseIsAcceptedBySmev", "Ответ принят СМЭВ.");
            return new XElement(T + "SendResponseResponse", Metadata(message, "responseIsAcceptedBySmev"));
        }

        private XElement GetRequest(XElement body)
        {
            var selector = body.Element(B + "MessageTypeSelector");
            var ns = (string)selector?.Element(B + "NamespaceURI");
            var root = (string)selector?.Element(B + "RootElementLocalName");
            var message = Take(m => m.Kind == MessageKind.Request
                && (string.IsNullOrEmpty(ns) || m.ContentNamespace == ns)
                && (string.IsNullOrEmpty(root) || m.ContentLocalName == root));
            if (message == null)
                return new XElement(T + "GetRequestResponse");

            // The Request and the Response carry the Id "SIGNED_BY_SMEV", as do the status data in
            // GetStatus, but no SMEVSignature element is added. The real SMEV 3 attaches its own
            // XML signature to the messages it hands out.
            return new XElement(T + "GetRequestResponse",
                new XElement(T + "RequestMessage",
                    new XElement(T + "Request", new XAttribute("Id", "SIGNED_BY_SMEV"),
                        new XElement(message.Data),
                        Metadata(message, "requestIsQueued"),
                        FileAttachmentsList(message),
                        new XElement(T + "ReplyTo", message.ReplyTo)),
                    AttachmentContentList(message)));
        }

        private XElement GetResponse(XElement body, string caller)
        {
            var node = (string)body.Element(B + "MessageTypeSelector")?.Element(B + "NodeID") ?? string.Empty;
            var message = Take(m => m.Kind == MessageKind.Response && m.Recipient == caller && m.RecipientNode == node);
            if (message == null)
                return new XElement(T + "GetResponseResponse");

            return new XElement(T + "GetResponseResponse",
                new XElement(T + "ResponseMessage",
                    new XElement(T + "Response", new XAttribute("Id", "SIGNED_BY_SMEV"),
                        new XElement(T + "OriginalMessageId", message.OriginalMessageId),
                        new XElement(message.Data),
                        Metadata(message, "responseIsDelivered"),
                        FileAttachmentsList(message)),
                    AttachmentContentList(message)));
        }

        private XElement GetStatus(string caller)
        {
            var status = m_statuses.FirstOrDefault(s => s.Recipient == caller);
            if (status == null)
                return new XElement(T + "GetStatusResponse");
            m_statuses.Remove(status);

            return new XElement(T + "GetStatusResponse",
                new XElement(T + "SmevAsyncProcessingMessage",
                    new XElement(T + "AsyncProcessingStatusData", new XAttribute("Id", "SIGNED_BY_SMEV"),
                        new XElement(B + "AsyncProcessingStatus",
                            new XElement(B + "OriginalMessageId", status.OriginalMessageId),
                            new XElement(B + "StatusCategory", status.Category),
                            new XElement(B + "StatusDetails", status.Details)))));
        }

        private XElement Ack(XElement body, string caller)
        {
            var target = body.Element(T + "AckTargetMessage")
                ?? throw new ExchangeFault("InvalidContent", "Нет элемента AckTargetMessage.");
            if (!Guid.TryParse(target.Value, out var messageId))
                throw new ExchangeFault("InvalidContent", $"Идентификатор сообщения \"{target.Value}\" не является UUID.");
            var accepted = (bool?)target.Attribute("accepted") ?? true;
            var message = m_messages.FirstOrDefault(m => m.MessageId == messageId && m.DeliveredAt != null && !m.Acknowledged)
                ?? throw new ExchangeFault("TargetMessageIsNotFound", $"Сообщение {messageId} не найдено среди выданных и не подтвержденных.");
            if (message.Kind == MessageKind.Response && message.Recipient != caller)
                throw new ExchangeFault("TargetMessageIsNotFound", $"Сообщение {messageId} адресовано другому получателю.");
            message.Acknowledged = true;
            if (message.Kind == MessageKind.Response)
                m_messages.Remove(message);
            AddStatus(message.Sender, messageId,
                accepted ? "messageIsDelivered" : "requestIsRejectedBySmev",
                accepted ? "Сообщение доставлено получателю." : "Получатель отказался принять сообщение.");
            return new XElement(T + "AckResponse", new XElement(B + "Void"));
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The oldest message that matches and is not held by an earlier taker; it is held for the
        /// redelivery time.
        /// </summary>
        private QueuedMessage Take(Func<QueuedMessage, bool> match)
        {
            var now = DateTime.UtcNow;
            var message = m_messages.FirstOrDefault(m => !m.Acknowledged
                && (m.DeliveredAt == null || now - m.DeliveredAt.Value >= m_redelivery)
                && match(m));
            if (message != null)
                message.DeliveredAt = now;
            return message;
        }

        private Guid GetMessageId(XElement data)
        {
            var text = (string)data.Element(T + "MessageID");
            if (!Guid.TryParse(text, out var messageId))
                throw new ExchangeFault("InvalidContent", $"Идентификатор сообщения \"{text}\" не является UUID.");
            if (m_messages.Any(m => m.MessageId == messageId))
                throw new ExchangeFault("InvalidMessageIdFormat", $"Сообщение с идентификатором {messageId} уже было отправлено.");
            return messageId;
        }

        private static string GetCaller(XElement body)
        {
            var certificate = body.Element(body.Name.Namespace + "CallerInformationSystemSignature")
                ?.Descendants(Ds + "X509Certificate").FirstOrDefault();
            if (certificate == null) return string.Empty;
            try
            {
                // Only the certificate is read, and its thumbprint names the caller. The XML
                // signature around it is not checked, unlike the real SMEV 3, which verifies the
                // information system's signature before it accepts a message.
                using var x509 = X509CertificateLoader.LoadCertificate(Convert.FromBase64String(certificate.Value.Trim()));
                return x509.Thumbprint;
            }
            catch (Exception ex) when (ex is FormatException || ex is System.Security.Cryptography.CryptographicException)
            {
                throw new ExchangeFault("SignatureVerificationFault", "Сертификат подписи информационной системы не читается.");
            }
        }

        private List<(string Id, byte[] Content)> GetAttachments(XElement body)
        {
            return body.Element(B + "AttachmentContentList")?.Elements(B + "AttachmentContent")
                .Select(a => ((string)a.Element(B + "Id"), Convert.FromBase64String(((string)a.Element(B + "Content") ?? string.Empty).Trim())))
                .ToList() ?? new List<(string, byte[])>();
        }

        /// <summary>
        /// The files named in RefAttachmentHeaderList, found in the file storage as &lt;uuid&gt;/&lt;name&gt;.
        /// </summary>
        private List<(string Uuid, string FileName)> GetFileAttachments(XElement data)
        {
            var result = new List<(string, string)>();
            foreach (var header in data.Element(B + "RefAttachmentHeaderList")?.Elements(B + "RefAttachmentHeader") ?? Enumerable.Empty<XElement>())
            {
                var uuid = (string)header.Element(B + "uuid");
                var folder = string.IsNullOrEmpty(m_ftpRoot) || string.IsNullOrEmpty(uuid) ? null : Path.Combine(m_ftpRoot, uuid);
                var file = folder != null && Directory.Exists(folder) ? Directory.GetFiles(folder).FirstOrDefault() : null;
                if (file == null)
                    throw new ExchangeFault("AttachmentContentMiscoordination", $"Вложение {uuid} не найдено в файловом хранилище.");
                result.Add((uuid, "/" + uuid + "/" + Path.GetFileName(file)));
            }
            return result;
        }

        private XElement Metadata(QueuedMessage message, string status)
        {
            return new XElement(T + "MessageMetadata",
                new XElement(T + "MessageId", message.MessageId),
                new XElement(T + "MessageType", message.Kind == MessageKind.Request ? "REQUEST" : "RESPONSE"),
                new XElement(T + "SendingTimestamp", message.SendingTimestamp),
                new XElement(T + "DestinationName", message.Kind == MessageKind.Request ? message.ContentLocalName : "unknown"),
                new XElement(T + "Status", status));
        }

        private XElement FileAttachmentsList(QueuedMessage message)
        {
            if (message.FileAttachments.Count == 0) return null;
            return new XElement(B + "FSAttachmentsList",
                message.FileAttachments.Select(file => new XElement(B + "FSAttachment",
                    new XElement(B + "uuid", file.Uuid),
                    new XElement(B + "UserName", m_ftpUser),
                    new XElement(B + "Password", m_ftpPassword),
                    new XElement(B + "FileName", file.FileName))));
        }

        private XElement AttachmentContentList(QueuedMessage message)
        {
            if (message.Attachments.Count == 0) return null;
            return new XElement(B + "AttachmentContentList",
                message.Attachments.Select(a => new XElement(B + "AttachmentContent",
                    new XElement(B + "Id", a.Id),
                    new XElement(B + "Content", Convert.ToBase64String(a.Content)))));
        }

        private void AddStatus(string recipient, Guid originalMessageId, string category, string details)
        {
            m_statuses.Add(new StatusMessage { Recipient = recipient, OriginalMessageId = originalMessageId, Category = category, Details = details });
        }

        #endregion

        private enum MessageKind
        {
            Request,
            Response
        }

        private class QueuedMessage
        {
            public MessageKind Kind { get; init; }
            public Guid MessageId { get; init; }
            public Guid OriginalMessageId { get; init; }
            public string Sender { get; init; }
            public string SenderNode { get; init; }
            public string Recipient { get; init; }
            public string RecipientNode { get; init; }
            public XElement Data { get; init; }
            public string ContentNamespace { get; init; }
            public string ContentLocalName { get; init; }
            public List<(string Id, byte[] Content)> Attachments { get; init; }
            public List<(string Uuid, string FileName)> FileAttachments { get; init; }
            public DateTime SendingTimestamp { get; } = DateTime.Now;
            public DateTime? DeliveredAt { get; set; }
            public bool Acknowledged { get; set; }
            public string ReplyTo => Kind == MessageKind.Request ? MessageId.ToString("N") : null;
        }

        private class StatusMessage
        {
            public string Recipient { get; init; }
            public Guid OriginalMessageId { get; init; }
            public string Category { get; init; }
            public string Details { get; init; }
        }

        private class ExchangeFault : Exception
        {
            public ExchangeFault(string code, string message) : base(message)
            {
                Code = code;
            }

            public string Code { get; }
        }
    }
}
