/*
 * Maps the SMEV 3 message-exchange 1.1 operations onto classes for XmlSerializer. Each operation
 * has a root request class and a root reply class: SendRequest, SendResponse, GetRequest,
 * GetResponse, GetStatus and Ack. Classes without XmlRoot appear only as nested elements. Data
 * sent and data received share classes: SenderProvidedRequestData is written inside
 * SendRequestRequest and read back inside GetRequestResponse, then RequestMessageType, then
 * Request. SenderProvidedResponseData takes the same route through SendResponseRequest and
 * Response. Unqualified elements take this file's NAMESPACE, while members marked with
 * SmevBasic_v3_1_1.NAMESPACE are written in the basic-types namespace.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.XML;

namespace Allabex.SMEV.XML.WS.Smev3.XML.Smev3_v1_1
{
    /// <summary>
    /// Messages of the SMEV 3 message exchange 1.1 (urn://x-artefacts-smev-gov-ru/services/message-exchange/types/1.1).
    /// </summary>
    public class SmevTypes_v3_1_1
    {
        /// <summary>
        /// Every XmlType and XmlRoot here uses this value, and so does every element that names no
        /// Namespace of its own. Changing it moves the whole message set to another namespace.
        /// Being a const, it is also compiled into any caller that reads it.
        /// </summary>
        public const string NAMESPACE = "urn://x-artefacts-smev-gov-ru/services/message-exchange/types/1.1";

        /// <summary>
        /// Passes the schema's relative path to AssemblyResources.GetResourceUri and returns the
        /// result. Because the property is expression-bodied, the lookup runs again on every read.
        /// </summary>
        public static string XSD => AssemblyResources.GetResourceUri("Resources/XSD/Smev3/v1_1/smev-message-exchange-types-1.1.xsd");

        /// <summary>
        /// A request sent to a provider.
        /// </summary>
        [Serializable]
        [XmlType("SendRequestRequest", Namespace = NAMESPACE)]
        [XmlRoot("SendRequestRequest", Namespace = NAMESPACE, IsNullable = false)]
        public class SendRequestRequest
        {
            /// <summary>
            /// Written in this file's namespace because no Namespace is given. The same class is
            /// read back inside Request when the message is later taken from the queue.
            /// </summary>
            [XmlElement("SenderProvidedRequestData")]
            public SenderProvidedRequestData SenderProvidedRequestData { get; set; }

            /// <summary>
            /// XmlArray wraps the items in one AttachmentContentList element in the basic
            /// namespace. A null list writes nothing, but an empty list still writes an empty
            /// wrapper, so null and empty give different XML. IsNullable = false keeps null entries
            /// from being written as xsi:nil items.
            /// </summary>
            [XmlArray("AttachmentContentList", Namespace = SmevBasic_v3_1_1.NAMESPACE)]
            [XmlArrayItem("AttachmentContent", Namespace = SmevBasic_v3_1_1.NAMESPACE, IsNullable = false)]
            public List<SmevBasic_v3_1_1.AttachmentContentType> AttachmentContentList { get; set; }

            /// <summary>
            /// The element is in this file's namespace even though its type is declared in
            /// SmevBasic_v3_1_1. The XmlElement attribute, not the type, decides the element's
            /// namespace.
            /// </summary>
            [XmlElement("CallerInformationSystemSignature")]
            public SmevBasic_v3_1_1.XMLDSigSignatureType CallerInformationSystemSignature { get; set; }
        }

        /// <summary>
        /// The part of a request its sender signs.
        /// </summary>
        [Serializable]
        [XmlType("SenderProvidedRequestData", Namespace = NAMESPACE)]
        [XmlRoot("SenderProvidedRequestData", Namespace = NAMESPACE, IsNullable = false)]
        public class SenderProvidedRequestData
        {
            [XmlElement("MessageID")]
            public string MessageID { get; set; }

            [XmlElement("ReferenceMessageID")]
            public string ReferenceMessageID { get; set; }

            [XmlElement("TransactionCode")]
            public string TransactionCode { get; set; }

            [XmlElement("NodeID")]
            public string NodeID { get; set; }

            /// <summary>
            /// DateTime cannot be null, so EOLSpecified, not this value, decides whether EOL
            /// appears.
            /// </summary>
            [XmlElement("EOL")]
            public DateTime EOL { get; set; }

            /// <summary>
            /// XmlSerializer pairs this flag with EOL by name. When it is false, EOL is left out on
            /// writing, and after reading it is true only if EOL was present. For example, setting
            /// EOL while leaving this flag at false writes no EOL element.
            /// </summary>
            [XmlIgnore]
            public bool EOLSpecified { get; set; }

            /// <summary>
            /// Placed in the basic-types namespace, unlike the unqualified members around it, and
            /// written only when non-null.
            /// </summary>
            [XmlElement("MessagePrimaryContent", Namespace = SmevBasic_v3_1_1.NAMESPACE)]
            public SmevBasic_v3_1_1.MessagePrimaryContent MessagePrimaryContent { get; set; }

            [XmlElement("PersonalSignature", Namespace = SmevBasic_v3_1_1.NAMESPACE)]
            public SmevBasic_v3_1_1.XMLDSigSignatureType PersonalSignature { get; set; }

            /// <summary>
            /// Same wrapper rule as AttachmentContentList: null omits AttachmentHeaderList, while
            /// an empty list writes an empty wrapper.
            /// </summary>
            [XmlArray("AttachmentHeaderList", Namespace = SmevBasic_v3_1_1.NAMESPACE)]
            [XmlArrayItem("AttachmentHeader", Namespace = SmevBasic_v3_1_1.NAMESPACE, IsNullable = false)]
            public List<SmevBasic_v3_1_1.AttachmentHeaderType> AttachmentHeaderList { get; set; }

            [XmlArray("RefAttachmentHeaderList", Namespace = SmevBasic_v3_1_1.NAMESPACE)]
            [XmlArrayItem("RefAttachmentHeader", Namespace = SmevBasic_v3_1_1.NAMESPACE, IsNullable = false)]
            public List<SmevBasic_v3_1_1.RefAttachmentHeaderType> RefAttachmentHeaderList { get; set; }

            /// <summary>
            /// Written whenever non-null and left out when null, so this property alone decides
            /// whether a TestMessage element appears.
            /// </summary>
            [XmlElement("TestMessage")]
            public SmevBasic_v3_1_1.Void TestMessage { get; set; }

            /// <summary>
            /// Written as an xs:ID attribute. XML Schema requires ID values to be unique within the
            /// document, so every element in one message that carries an Id needs a different
            /// value.
            /// </summary>
            [XmlAttribute("Id", DataType = "ID")]
            public string Id { get; set; }
        }

        /// <summary>
        /// What SMEV records about a message.
        /// </summary>
        [Serializable]
        [XmlType("MessageMetadata", Namespace = NAMESPACE)]
        public class MessageMetadata
        {
            [XmlElement("MessageId")]
            public string MessageId { get; set; }

            [XmlElement("MessageType")]
            public string MessageType { get; set; }

            /// <summary>
            /// No Specified flag accompanies this DateTime, so it is always written. If the element
            /// is absent on reading, the property keeps default(DateTime).
            /// </summary>
            [XmlElement("SendingTimestamp")]
            public DateTime SendingTimestamp { get; set; }

            [XmlElement("DestinationName")]
            public string DestinationName { get; set; }

            [XmlElement("Status")]
            public string Status { get; set; }
        }

        /// <summary>
        /// Reply to SendRequest.
        /// </summary>
        [Serializable]
        [XmlType("SendRequestResponse", Namespace = NAMESPACE)]
        [XmlRoot("SendRequestResponse", Namespace = NAMESPACE, IsNullable = false)]
        public class SendRequestResponse
        {
            /// <summary>
            /// MessageMetadata has no XmlRoot and appears only nested. It is shared by both Send
            /// replies and by Request and Response, so a change to it alters all of them.
            /// </summary>
            [XmlElement("MessageMetadata")]
            public MessageMetadata MessageMetadata { get; set; }

            [XmlElement("SMEVSignature")]
            public SmevBasic_v3_1_1.XMLDSigSignatureType SMEVSignature { get; set; }
        }

        /// <summary>
        /// A response sent to a consumer.
        /// </summary>
        [Serializable]
        [XmlType("SendResponseRequest", Namespace = NAMESPACE)]
        [XmlRoot("SendResponseRequest", Namespace = NAMESPACE, IsNullable = false)]
        public class SendResponseRequest
        {
            /// <summary>
            /// The same class is read back inside Response on the consumer side, so changes here
            /// alter both the sent and the received form.
            /// </summary>
            [XmlElement("SenderProvidedResponseData")]
            public SenderProvidedResponseData SenderProvidedResponseData { get; set; }

            [XmlArray("AttachmentContentList", Namespace = SmevBasic_v3_1_1.NAMESPACE)]
            [XmlArrayItem("AttachmentContent", Namespace = SmevBasic_v3_1_1.NAMESPACE, IsNullable = false)]
            public List<SmevBasic_v3_1_1.AttachmentContentType> AttachmentContentList { get; set; }

            [XmlElement("CallerInformationSystemSignature")]
            public SmevBasic_v3_1_1.XMLDSigSignatureType CallerInformationSystemSignature { get; set; }
        }

        /// <summary>
        /// The part of a response its sender signs: content, rejection or status.
        /// </summary>
        [Serializable]
        [XmlType("SenderProvidedResponseData", Namespace = NAMESPACE)]
        [XmlRoot("SenderProvidedResponseData", Namespace = NAMESPACE, IsNullable = false)]
        public class SenderProvidedResponseData
        {
            [XmlElement("MessageID")]
            public string MessageID { get; set; }

            [XmlElement("To")]
            public string To { get; set; }

            /// <summary>
            /// MessagePrimaryContent, RequestRejected, RequestStatus and AsyncProcessingStatus are
            /// separate properties, and the serializer writes each one that is non-null. Which of
            /// them a response carries is left to the code that fills this object.
            /// </summary>
            [XmlElement("MessagePrimaryContent", Namespace = SmevBasic_v3_1_1.NAMESPACE)]
            public SmevBasic_v3_1_1.MessagePrimaryContent MessagePrimaryContent { get; set; }

            /// <summary>
            /// There is no XmlArray, so the list has no wrapper: each entry becomes a
            /// RequestRejected element directly inside SenderProvidedResponseData. For example, two
            /// entries give two sibling RequestRejected elements, and a null list writes none.
            /// </summary>
            [XmlElement("RequestRejected")]
            public List<RequestRejected> RequestRejected { get; set; }

            [XmlElement("RequestStatus")]
            public RequestStatus RequestStatus { get; set; }

            /// <summary>
            /// Placed in the basic-types namespace. The same type is also carried inside
            /// AsyncProcessingStatusData of a GetStatus reply.
            /// </summary>
            [XmlElement("AsyncProcessingStatus", Namespace = SmevBasic_v3_1_1.NAMESPACE)]
            public SmevBasic_v3_1_1.AsyncProcessingStatus AsyncProcessingStatus { get; set; }

            [XmlElement("PersonalSignature", Namespace = SmevBasic_v3_1_1.NAMESPACE)]
            public SmevBasic_v3_1_1.XMLDSigSignatureType PersonalSignature { get; set; }

            [XmlArray("AttachmentHeaderList", Namespace = SmevBasic_v3_1_1.NAMESPACE)]
            [XmlArrayItem("AttachmentHeader", Namespace = SmevBasic_v3_1_1.NAMESPACE, IsNullable = false)]
            public List<SmevBasic_v3_1_1.AttachmentHeaderType> AttachmentHeaderList { get; set; }

            [XmlArray("RefAttachmentHeaderList", Namespace = SmevBasic_v3_1_1.NAMESPACE)]
            [XmlArrayItem("RefAttachmentHeader", Namespace = SmevBasic_v3_1_1.NAMESPACE, IsNullable = false)]
            public List<SmevBasic_v3_1_1.RefAttachmentHeaderType> RefAttachmentHeaderList { get; set; }

            [XmlAttribute("Id", DataType = "ID")]
            public string Id { get; set; }
        }

        /// <summary>
        /// Why a request was rejected.
        /// </summary>
        [Serializable]
        [XmlType("RequestRejected", Namespace = NAMESPACE)]
        public class RequestRejected
        {
            [XmlElement("RejectionReasonCode")]
            public string RejectionReasonCode { get; set; }

            [XmlElement("RejectionReasonDescription")]
            public string RejectionReasonDescription { get; set; }
        }

        /// <summary>
        /// Intermediate status of a request.
        /// </summary>
        [Serializable]
        [XmlType("RequestStatus", Namespace = NAMESPACE)]
        public class RequestStatus
        {
            /// <summary>
            /// An int is never null and has no Specified flag, so StatusCode is always written, 0
            /// included. An absent element reads as 0.
            /// </summary>
            [XmlElement("StatusCode")]
            public int StatusCode { get; set; }

            /// <summary>
            /// Unwrapped list: each entry becomes a StatusParameter element directly inside
            /// RequestStatus, and a null list writes none.
            /// </summary>
            [XmlElement("StatusParameter")]
            public List<StatusParameter> StatusParameter { get; set; }

            [XmlElement("StatusDescription")]
            public string StatusDescription { get; set; }
        }

        /// <summary>
        /// A parameter of a status.
        /// </summary>
        [Serializable]
        [XmlType("StatusParameter", Namespace = NAMESPACE)]
        public class StatusParameter
        {
            [XmlElement("Key")]
            public string Key { get; set; }

            [XmlElement("Value")]
            public string Value { get; set; }
        }

        /// <summary>
        /// Reply to SendResponse.
        /// </summary>
        [Serializable]
        [XmlType("SendResponseResponse", Namespace = NAMESPACE)]
        [XmlRoot("SendResponseResponse", Namespace = NAMESPACE, IsNullable = false)]
        public class SendResponseResponse
        {
            /// <summary>
            /// Same members as SendRequestResponse; only the root element name differs.
            /// </summary>
            [XmlElement("MessageMetadata")]
            public MessageMetadata MessageMetadata { get; set; }

            [XmlElement("SMEVSignature")]
            public SmevBasic_v3_1_1.XMLDSigSignatureType SMEVSignature { get; set; }
        }

        /// <summary>
        /// Takes the next request from the queue.
        /// </summary>
        [Serializable]
        [XmlType("GetRequestRequest", Namespace = NAMESPACE)]
        [XmlRoot("GetRequestRequest", Namespace = NAMESPACE, IsNullable = false)]
        public class GetRequestRequest
        {
            /// <summary>
            /// Element in the basic-types namespace, while the signature beside it stays in this
            /// file's namespace.
            /// </summary>
            [XmlElement("MessageTypeSelector", Namespace = SmevBasic_v3_1_1.NAMESPACE)]
            public SmevBasic_v3_1_1.MessageTypeSelector MessageTypeSelector { get; set; }

            [XmlElement("CallerInformationSystemSignature")]
            public SmevBasic_v3_1_1.XMLDSigSignatureType CallerInformationSystemSignature { get; set; }
        }

        /// <summary>
        /// Reply to GetRequest: the request taken, or nothing.
        /// </summary>
        [Serializable]
        [XmlType("GetRequestResponse", Namespace = NAMESPACE)]
        [XmlRoot("GetRequestResponse", Namespace = NAMESPACE, IsNullable = false)]
        public class GetRequestResponse
        {
            /// <summary>
            /// Null when the reply has no RequestMessage element. On writing, null leaves the
            /// element out, giving an empty GetRequestResponse.
            /// </summary>
            [XmlElement("RequestMessage")]
            public RequestMessageType RequestMessage { get; set; }
        }

        /// <summary>
        /// A request with its attachments.
        /// </summary>
        [Serializable]
        [XmlType("RequestMessageType", Namespace = NAMESPACE)]
        public class RequestMessageType
        {
            /// <summary>
            /// Request holds the sender's data, the metadata and the Id. The attachment contents
            /// and the signature are siblings of Request, not part of it.
            /// </summary>
            [XmlElement("Request")]
            public Request Request { get; set; }

            [XmlArray("AttachmentContentList", Namespace = SmevBasic_v3_1_1.NAMESPACE)]
            [XmlArrayItem("AttachmentContent", Namespace = SmevBasic_v3_1_1.NAMESPACE, IsNullable = false)]
            public List<SmevBasic_v3_1_1.AttachmentContentType> AttachmentContentList { get; set; }

            [XmlElement("SMEVSignature")]
            public SmevBasic_v3_1_1.XMLDSigSignatureType SMEVSignature { get; set; }
        }

        /// <summary>
        /// A request as SMEV delivers it.
        /// </summary>
        [Serializable]
        [XmlType("Request", Namespace = NAMESPACE)]
        public class Request
        {
            [XmlElement("SenderProvidedRequestData")]
            public SenderProvidedRequestData SenderProvidedRequestData { get; set; }

            [XmlElement("MessageMetadata")]
            public MessageMetadata MessageMetadata { get; set; }

            /// <summary>
            /// Wrapped list in the basic namespace whose FSAttachment items are FSAuthInfo. A null
            /// list writes no FSAttachmentsList, while an empty one writes an empty wrapper.
            /// </summary>
            [XmlArray("FSAttachmentsList", Namespace = SmevBasic_v3_1_1.NAMESPACE)]
            [XmlArrayItem("FSAttachment", Namespace = SmevBasic_v3_1_1.NAMESPACE, IsNullable = false)]
            public List<SmevBasic_v3_1_1.FSAuthInfo> FSAttachmentsList { get; set; }

            [XmlElement("ReplyTo")]
            public string ReplyTo { get; set; }

            [XmlElement("SenderInformationSystemSignature")]
            public SmevBasic_v3_1_1.XMLDSigSignatureType SenderInformationSystemSignature { get; set; }

            /// <summary>
            /// An xs:ID attribute on Request. By the uniqueness rule it must differ from the Id of
            /// the SenderProvidedRequestData it contains.
            /// </summary>
            [XmlAttribute("Id", DataType = "ID")]
            public string Id { get; set; }
        }

        /// <summary>
        /// Takes the next response from the queue.
        /// </summary>
        [Serializable]
        [XmlType("GetResponseRequest", Namespace = NAMESPACE)]
        [XmlRoot("GetResponseRequest", Namespace = NAMESPACE, IsNullable = false)]
        public class GetResponseRequest
        {
            /// <summary>
            /// Same members as GetRequestRequest; only the root element name differs.
            /// </summary>
            [XmlElement("MessageTypeSelector", Namespace = SmevBasic_v3_1_1.NAMESPACE)]
            public SmevBasic_v3_1_1.MessageTypeSelector MessageTypeSelector { get; set; }

            [XmlElement("CallerInformationSystemSignature")]
            public SmevBasic_v3_1_1.XMLDSigSignatureType CallerInformationSystemSignature { get; set; }
        }

        /// <summary>
        /// Reply to GetResponse: the response taken, or nothing.
        /// </summary>
        [Serializable]
        [XmlType("GetResponseResponse", Namespace = NAMESPACE)]
        [XmlRoot("GetResponseResponse", Namespace = NAMESPACE, IsNullable = false)]
        public class GetResponseResponse
        {
            /// <summary>
            /// Null when the reply holds no ResponseMessage element; null also leaves the element
            /// out on writing.
            /// </summary>
            [XmlElement("ResponseMessage")]
            public ResponseMessageType ResponseMessage { get; set; }
        }

        /// <summary>
        /// A response with its attachments.
        /// </summary>
        [Serializable]
        [XmlType("ResponseMessageType", Namespace = NAMESPACE)]
        public class ResponseMessageType
        {
            /// <summary>
            /// Mirrors RequestMessageType for responses: Response plus the attachment contents and
            /// a sibling signature.
            /// </summary>
            [XmlElement("Response")]
            public Response Response { get; set; }

            [XmlArray("AttachmentContentList", Namespace = SmevBasic_v3_1_1.NAMESPACE)]
            [XmlArrayItem("AttachmentContent", Namespace = SmevBasic_v3_1_1.NAMESPACE, IsNullable = false)]
            public List<SmevBasic_v3_1_1.AttachmentContentType> AttachmentContentList { get; set; }

            [XmlElement("SMEVSignature")]
            public SmevBasic_v3_1_1.XMLDSigSignatureType SMEVSignature { get; set; }
        }

        /// <summary>
        /// A response as SMEV delivers it.
        /// </summary>
        [Serializable]
        [XmlType("Response", Namespace = NAMESPACE)]
        public class Response
        {
            [XmlElement("OriginalMessageId")]
            public string OriginalMessageId { get; set; }

            [XmlElement("SenderProvidedResponseData")]
            public SenderProvidedResponseData SenderProvidedResponseData { get; set; }

            [XmlElement("MessageMetadata")]
            public MessageMetadata MessageMetadata { get; set; }

            [XmlArray("FSAttachmentsList", Namespace = SmevBasic_v3_1_1.NAMESPACE)]
            [XmlArrayItem("FSAttachment", Namespace = SmevBasic_v3_1_1.NAMESPACE, IsNullable = false)]
            public List<SmevBasic_v3_1_1.FSAuthInfo> FSAttachmentsList { get; set; }

            [XmlElement("SenderInformationSystemSignature")]
            public SmevBasic_v3_1_1.XMLDSigSignatureType SenderInformationSystemSignature { get; set; }

            [XmlAttribute("Id", DataType = "ID")]
            public string Id { get; set; }
        }

        /// <summary>
        /// Takes the next status from the queue.
        /// </summary>
        [Serializable]
        [XmlType("GetStatusRequest", Namespace = NAMESPACE)]
        [XmlRoot("GetStatusRequest", Namespace = NAMESPACE, IsNullable = false)]
        public class GetStatusRequest
        {
            /// <summary>
            /// The Timestamp element is in the basic-types namespace, while
            /// CallerInformationSystemSignature stays in this file's namespace.
            /// </summary>
            [XmlElement("Timestamp", Namespace = SmevBasic_v3_1_1.NAMESPACE)]
            public SmevBasic_v3_1_1.Timestamp Timestamp { get; set; }

            [XmlElement("CallerInformationSystemSignature")]
            public SmevBasic_v3_1_1.XMLDSigSignatureType CallerInformationSystemSignature { get; set; }
        }

        /// <summary>
        /// Reply to GetStatus: the status taken, or nothing.
        /// </summary>
        [Serializable]
        [XmlType("GetStatusResponse", Namespace = NAMESPACE)]
        [XmlRoot("GetStatusResponse", Namespace = NAMESPACE, IsNullable = false)]
        public class GetStatusResponse
        {
            /// <summary>
            /// Null when the reply carries no SmevAsyncProcessingMessage element.
            /// </summary>
            [XmlElement("SmevAsyncProcessingMessage")]
            public SmevAsyncProcessingMessage SmevAsyncProcessingMessage { get; set; }
        }

        /// <summary>
        /// A status of the processing of a message.
        /// </summary>
        [Serializable]
        [XmlType("SmevAsyncProcessingMessage", Namespace = NAMESPACE)]
        public class SmevAsyncProcessingMessage
        {
            /// <summary>
            /// The status data and the signature are siblings, so the signature sits outside the
            /// AsyncProcessingStatusData element it accompanies.
            /// </summary>
            [XmlElement("AsyncProcessingStatusData")]
            public AsyncProcessingStatusData AsyncProcessingStatusData { get; set; }

            [XmlElement("SMEVSignature")]
            public SmevBasic_v3_1_1.XMLDSigSignatureType SMEVSignature { get; set; }
        }

        /// <summary>
        /// The signed part of a status.
        /// </summary>
        [Serializable]
        [XmlType("AsyncProcessingStatusData", Namespace = NAMESPACE)]
        public class AsyncProcessingStatusData
        {
            [XmlElement("AsyncProcessingStatus", Namespace = SmevBasic_v3_1_1.NAMESPACE)]
            public SmevBasic_v3_1_1.AsyncProcessingStatus AsyncProcessingStatus { get; set; }

            /// <summary>
            /// An xs:ID attribute, so its value must be unique within the document.
            /// </summary>
            [XmlAttribute("Id", DataType = "ID")]
            public string Id { get; set; }
        }

        /// <summary>
        /// Confirms that a message taken from the queue was received.
        /// </summary>
        [Serializable]
        [XmlType("AckRequest", Namespace = NAMESPACE)]
        [XmlRoot("AckRequest", Namespace = NAMESPACE, IsNullable = false)]
        public class AckRequest
        {
            [XmlElement("AckTargetMessage")]
            public AckTargetMessage AckTargetMessage { get; set; }

            [XmlElement("CallerInformationSystemSignature")]
            public SmevBasic_v3_1_1.XMLDSigSignatureType CallerInformationSystemSignature { get; set; }
        }

        /// <summary>
        /// The message confirmed, and whether it was accepted.
        /// </summary>
        [Serializable]
        [XmlType("AckTargetMessage", Namespace = NAMESPACE)]
        public class AckTargetMessage
        {
            [XmlAttribute("Id", DataType = "ID")]
            public string Id { get; set; }

            /// <summary>
            /// A bool attribute with no Specified flag, so it is always written as true or false. A
            /// missing attribute reads as false.
            /// </summary>
            [XmlAttribute("accepted")]
            public bool accepted { get; set; }

            /// <summary>
            /// XmlText maps the element's text content to Value. With no element members,
            /// AckTargetMessage is written as two attributes plus text.
            /// </summary>
            [XmlText]
            public string Value { get; set; }
        }

        /// <summary>
        /// Reply to Ack.
        /// </summary>
        [Serializable]
        [XmlType("AckResponse", Namespace = NAMESPACE)]
        [XmlRoot("AckResponse", Namespace = NAMESPACE, IsNullable = false)]
        public class AckResponse
        {
            /// <summary>
            /// The Void element is written when this property is non-null and left out when it is
            /// null.
            /// </summary>
            [XmlElement("Void", Namespace = SmevBasic_v3_1_1.NAMESPACE)]
            public SmevBasic_v3_1_1.Void Void { get; set; }
        }
    }
}
