/*
 * Maps the library's SMEV 3 wrapper objects to and from the generated 1.2 message types. The
 * Create methods fill a generated request object and serialise it to an unsigned XmlElement with
 * fixed ns1 and ns2 prefixes. The static To methods read a deserialised reply back into a wrapper,
 * or return null when the reply holds no message. Attachments with MTOM or Base64 transport go
 * inside the message as a header plus a content item tied by one id; any other transport goes as a
 * reference header alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.WS.Smev3.Wrapper;
using Allabex.SMEV.XML.Serialization;
using Allabex.SMEV.XML.WS.Smev3.XML.Smev3_v1_2;
using Basic = Allabex.SMEV.XML.WS.Smev3.XML.Smev3_v1_2.SmevBasic_v3_1_2;
using Types = Allabex.SMEV.XML.WS.Smev3.XML.Smev3_v1_2.SmevTypes_v3_1_2;

namespace Allabex.SMEV.WS.Smev3.Proxy
{
    /// <summary>
    /// Messages of the SMEV 3 message exchange 1.2.
    /// </summary>
    public class Smev3Proxy_v3_1_2 : ISmev3Proxy
    {
        public string TypesNamespace => SmevTypes_v3_1_2.NAMESPACE;

        public string BasicNamespace => SmevBasic_v3_1_2.NAMESPACE;

        /// <summary>
        /// A new instance on every access, so each serialised element declares the types namespace
        /// as ns1 and the basic namespace as ns2.
        /// </summary>
        private static XmlSerializerNamespaces Namespaces
        {
            get
            {
                var ns = new XmlSerializerNamespaces();
                ns.Add("ns1", SmevTypes_v3_1_2.NAMESPACE);
                ns.Add("ns2", SmevBasic_v3_1_2.NAMESPACE);
                return ns;
            }
        }

        /// <summary>
        /// All the Create methods serialise through this one helper and so share those prefixes.
        /// </summary>
        private static XmlElement Serialize<T>(T obj) => obj.SerializeToXmlElement(Namespaces);

        public XmlElement CreateSendRequest(Smev3SendRequestRequest request, string nodeId)
        {
            // With request.EOL null, EOL gets its default and EOLSpecified is false, which by the
            // XmlSerializer Specified pattern keeps EOL out of the XML. TestMessage is an empty
            // Void element when set and omitted when null. Headers and, below, contents are built
            // from the same attachment list, so their ids correspond.
            var data = new Types.SenderProvidedRequestData
            {
                Id = Smev3SignID.SIGNED_BY_CONSUMER,
                MessageID = request.MessageId.ToString(),
                ReferenceMessageID = request.ReferenceMessageId?.ToString(),
                TransactionCode = request.TransactionCode,
                NodeID = nodeId,
                EOL = request.EOL ?? default,
                EOLSpecified = request.EOL.HasValue,
                MessagePrimaryContent = new Basic.MessagePrimaryContent { Any = request.MessagePrimaryContent },
                TestMessage = request.IsTestMessage ? new Basic.Void() : null,
                AttachmentHeaderList = GetAttachmentHeaders(request.Attachments),
                RefAttachmentHeaderList = GetRefAttachmentHeaders(request.Attachments)
            };

            // The in-message attachment contents go next to the sender's block in the request, not
            // within it.
            return Serialize(new Types.SendRequestRequest
            {
                SenderProvidedRequestData = data,
                AttachmentContentList = GetAttachmentContents(request.Attachments)
            });
        }

        public XmlElement CreateSendResponse(Smev3SendResponseRequest request)
        {
            // Fields common to all response kinds come first; the switch then fills exactly one of
            // content, rejection or status, by request.ResponseType.
            var data = new Types.SenderProvidedResponseData
            {
                Id = Smev3SignID.SIGNED_BY_PROVIDER,
                MessageID = request.MessageId.ToString(),
                To = request.To,
                AttachmentHeaderList = GetAttachmentHeaders(request.Attachments),
                RefAttachmentHeaderList = GetRefAttachmentHeaders(request.Attachments)
            };

            switch (request.ResponseType)
            {
                case Smev3ResponseType.Response:
                    data.MessagePrimaryContent = new Basic.MessagePrimaryContent { Any = request.MessagePrimaryContent };
                    break;
                case Smev3ResponseType.Reject:
                    data.RequestRejected = new List<Types.RequestRejected>
                    {
                        new Types.RequestRejected { RejectionReasonCode = request.RejectCode, RejectionReasonDescription = request.RejectDescription }
                    };
                    break;
                // A null StatusCode is sent as 0; a null StatusParameter map gives a null
                // parameter list.
                case Smev3ResponseType.Status:
                    data.RequestStatus = new Types.RequestStatus
                    {
                        StatusCode = request.StatusCode ?? 0,
                        StatusDescription = request.StatusDescription,
                        StatusParameter = request.StatusParameter?.Select(pair => new Types.StatusParameter { Key = pair.Key, Value = pair.Value }).ToList()
                    };
                    break;
                // APS, or any type other than the three above, cannot be sent with SendResponse
                // and throws NotSupportedException.
                default:
                    throw new NotSupportedException($"Тип ответа '{request.ResponseType}' не отправляется методом SendResponse.");
            }

            return Serialize(new Types.SendResponseRequest
            {
                SenderProvidedResponseData = data,
                AttachmentContentList = GetAttachmentContents(request.Attachments)
            });
        }

        /// <summary>
        /// GetRequest and GetResponse carry an identical selector and differ only in their wrapping
        /// element.
        /// </summary>
        public XmlElement CreateGetRequest(ISmev3GetBase request, string nodeId) =>
            Serialize(new Types.GetRequestRequest { MessageTypeSelector = GetMessageTypeSelector(request, nodeId) });

        public XmlElement CreateGetResponse(ISmev3GetBase request, string nodeId) =>
            Serialize(new Types.GetResponseRequest { MessageTypeSelector = GetMessageTypeSelector(request, nodeId) });

        /// <summary>
        /// GetStatus carries nothing but a timestamp, with the SIGNED_BY_CALLER id.
        /// </summary>
        public XmlElement CreateGetStatus(Smev3GetStatusRequest request) =>
            Serialize(new Types.GetStatusRequest { Timestamp = new Basic.Timestamp { Id = Smev3SignID.SIGNED_BY_CALLER, Value = request.DateTime } });

        /// <summary>
        /// Acknowledges a single received message by id, with accepted set from request.Accepted.
        /// </summary>
        public XmlElement CreateAck(Smev3AckRequest request) =>
            Serialize(new Types.AckRequest
            {
                AckTargetMessage = new Types.AckTargetMessage { Id = Smev3SignID.SIGNED_BY_CALLER, accepted = request.Accepted, Value = request.MessageId.ToString() }
            });

        /// <summary>
        /// When MessageFilter is null, NamespaceURI and RootElementLocalName are left null; the id,
        /// timestamp and node id are set regardless.
        /// </summary>
        private static Basic.MessageTypeSelector GetMessageTypeSelector(ISmev3GetBase request, string nodeId) =>
            new Basic.MessageTypeSelector
            {
                Id = Smev3SignID.SIGNED_BY_CALLER,
                NamespaceURI = request.MessageFilter?.NamespaceURI,
                RootElementLocalName = request.MessageFilter?.RootElementLocalName,
                Timestamp = request.DateTime,
                NodeID = nodeId
            };

        /// <summary>
        /// MTOM and Base64 mean the attachment is carried in the message; any other transport type
        /// makes it a reference attachment.
        /// </summary>
        private static bool InMessage(Smev3SendAttachment attachment) =>
            attachment.TransportType == Smev3TransportType.MTOM || attachment.TransportType == Smev3TransportType.Base64;

        /// <summary>
        /// The id shared by an in-message header and its content item: the UUID, or the name if no
        /// UUID was given.
        /// </summary>
        private static string GetContentId(Smev3SendAttachment attachment) => attachment.UUID ?? attachment.Name;

        /// <summary>
        /// Headers for in-message attachments; the result is null, not empty, when the input is
        /// null or has none of them.
        /// </summary>
        private static List<Basic.AttachmentHeaderType> GetAttachmentHeaders(List<Smev3SendAttachment> attachments)
        {
            var list = attachments?.Where(InMessage).Select(attachment => new Basic.AttachmentHeaderType
            {
                contentId = GetContentId(attachment),
                MimeType = attachment.MimeType,
                SignaturePKCS7 = attachment.SignaturePKCS7
            }).ToList();
            return list == null || list.Count == 0 ? null : list;
        }

        /// <summary>
        /// Reference attachments carry only UUID, hash, MIME type and signature; their data stays
        /// out of the message.
        /// </summary>
        private static List<Basic.RefAttachmentHeaderType> GetRefAttachmentHeaders(List<Smev3SendAttachment> attachments)
        {
            var list = attachments?.Where(attachment => !InMessage(attachment)).Select(attachment => new Basic.RefAttachmentHeaderType
            {
                uuid = attachment.UUID,
                Hash = attachment.Hash,
                MimeType = attachment.MimeType,
                SignaturePKCS7 = attachment.SignaturePKCS7
            }).ToList();
            return list == null || list.Count == 0 ? null : list;
        }

        /// <summary>
        /// Content items come from the same filter and id rule as GetAttachmentHeaders, so each
        /// lines up with its header in order and id.
        /// </summary>
        private static List<Basic.AttachmentContentType> GetAttachmentContents(List<Smev3SendAttachment> attachments)
        {
            var list = attachments?.Where(InMessage).Select(attachment => new Basic.AttachmentContentType
            {
                Id = GetContentId(attachment),
                Content = attachment.Data
            }).ToList();
            return list == null || list.Count == 0 ? null : list;
        }

        /// <summary>
        /// The request taken by GetRequest; null when the queue was empty.
        /// </summary>
        public static Smev3GetRequestResponse ToGetRequestResponse(Types.GetRequestResponse response)
        {
            // Each null-conditional step turns a missing RequestMessage, Request or sender data
            // into null rather than an exception.
            var request = response?.RequestMessage?.Request;
            var data = request?.SenderProvidedRequestData;
            if (data == null)
                return null;

            // Ids that are missing or malformed become Guid.Empty through ToGuid. EOL is copied
            // only when EOLSpecified is true, and IsTestMessage just reports whether TestMessage
            // was present.
            return new Smev3GetRequestResponse
            {
                MessageId = ToGuid(data.MessageID),
                ReferenceMessageId = ToGuid(data.ReferenceMessageID),
                TransactionCode = data.TransactionCode,
                NodeId = data.NodeID,
                EOL = data.EOLSpecified ? data.EOL : null,
                MessagePrimaryContent = data.MessagePrimaryContent?.Any,
                IsTestMessage = data.TestMessage != null,
                ReplyTo = request.ReplyTo,
                Attachments = ToContentAttachments(response.RequestMessage.AttachmentContentList),
                FSAttachments = ToFSAttachments(request.FSAttachmentsList)
            };
        }

        /// <summary>
        /// The response taken by GetResponse: content, rejection, status or processing status by
        /// what the sender gave; null when the queue was empty.
        /// </summary>
        public static Smev3GetResponseResponse ToGetResponseResponse(Types.GetResponseResponse response)
        {
            // No response message or no sender data, as when the queue was empty, gives null.
            var message = response?.ResponseMessage?.Response;
            var data = message?.SenderProvidedResponseData;
            if (data == null)
                return null;

            // Ids and attachments belong to every kind of response and are filled before the kind
            // is chosen.
            var result = new Smev3GetResponseResponse
            {
                MessageId = ToGuid(data.MessageID),
                OriginalMessageId = ToGuid(message.OriginalMessageId),
                ReferenceMessageId = ToGuid(message.OriginalMessageId),
                Attachments = ToContentAttachments(response.ResponseMessage.AttachmentContentList),
                FSAttachments = ToFSAttachments(message.FSAttachmentsList)
            };

            // Checked in this order, the first filled part decides the kind: content, rejection,
            // status, then processing status. With none filled, ResponseType stays at its default.
            if (data.MessagePrimaryContent != null)
            {
                result.ResponseType = Smev3ResponseType.Response;
                result.MessagePrimaryContent = data.MessagePrimaryContent.Any;
            }
            else if (data.RequestRejected != null && data.RequestRejected.Count != 0)
            {
                result.ResponseType = Smev3ResponseType.Reject;
                // All rejections merge into one code string and one description string, in the
                // same order: codes A and B give "A; B".
                result.RejectionCode = string.Join("; ", data.RequestRejected.Select(rejected => rejected.RejectionReasonCode));
                result.RejectionDescription = string.Join("; ", data.RequestRejected.Select(rejected => rejected.RejectionReasonDescription));
            }
            else if (data.RequestStatus != null)
            {
                result.ResponseType = Smev3ResponseType.Status;
                result.StatusCode = data.RequestStatus.StatusCode;
                result.StatusDescription = data.RequestStatus.StatusDescription;
                // ToDictionary throws on a repeated or null key; a null parameter list leaves
                // StatusParameter null.
                result.StatusParameter = data.RequestStatus.StatusParameter?.ToDictionary(parameter => parameter.Key, parameter => parameter.Value);
            }
            else if (data.AsyncProcessingStatus != null)
            {
                SetAsyncProcessingStatus(result, data.AsyncProcessingStatus);
            }

            return result;
        }

        /// <summary>
        /// The processing status taken by GetStatus; null when the queue was empty.
        /// </summary>
        public static Smev3GetResponseResponse ToGetStatusResponse(Types.GetStatusResponse response)
        {
            // Reads only the processing status; if any step of the path is missing, the result is
            // null.
            var status = response?.SmevAsyncProcessingMessage?.AsyncProcessingStatusData?.AsyncProcessingStatus;
            if (status == null)
                return null;

            // Only OriginalMessageId and the APS fields get values; everything else keeps its
            // default.
            var result = new Smev3GetResponseResponse();
            SetAsyncProcessingStatus(result, status);
            return result;
        }

        /// <summary>
        /// Marks the response as APS and copies the status's original message id into both
        /// OriginalMessageId and ApsOriginalMessageId, overwriting any earlier OriginalMessageId.
        /// Without a SmevFault, fault code and description stay null.
        /// </summary>
        private static void SetAsyncProcessingStatus(Smev3GetResponseResponse result, Basic.AsyncProcessingStatus status)
        {
            result.ResponseType = Smev3ResponseType.APS;
            result.OriginalMessageId = ToGuid(status.OriginalMessageId);
            result.ApsOriginalMessageId = ToGuid(status.OriginalMessageId);
            result.ApsStatusCategory = status.StatusCategory;
            result.ApsStatusDetails = status.StatusDetails;
            result.ApsFaultCode = status.SmevFault?.Code;
            result.ApsFaultDescription = status.SmevFault?.Description;
        }

        /// <summary>
        /// Each content item becomes an attachment whose name is the content id; a null list gives
        /// null.
        /// </summary>
        private static List<Smev3ContentAttachment> ToContentAttachments(List<Basic.AttachmentContentType> contents) =>
            contents?.Select(content => new Smev3ContentAttachment { Name = content.Id, Data = content.Content }).ToList();

        /// <summary>
        /// File-storage entries are copied field by field, uuid and credentials included; a null
        /// list gives null.
        /// </summary>
        private static List<Smev3FSAttachment> ToFSAttachments(List<Basic.FSAuthInfo> attachments) =>
            attachments?.Select(info => new Smev3FSAttachment { Uuid = info.uuid, UserName = info.UserName, Password = info.Password, FileName = info.FileName }).ToList();

        /// <summary>
        /// Null, empty or unparsable text yields Guid.Empty rather than throwing.
        /// </summary>
        private static Guid ToGuid(string value) => Guid.TryParse(value, out var guid) ? guid : Guid.Empty;
    }
}
