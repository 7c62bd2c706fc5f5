/*
 * Binds the basic types of SMEV 3 message exchange 1.1 to classes for XmlSerializer. Each type is
 * tagged with NAMESPACE, and those with XmlRoot can also be serialized on their own as a root
 * element. Content from other schemas, such as the business payload and the signature, stays a raw
 * XmlElement and is not modelled here. XSD names the embedded schema resource of this version. The
 * 1.2 and 1.3 classes match these member for member and differ only in namespace and schema path,
 * so a caller chooses the class by the namespace of the message.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.XML;

namespace Allabex.SMEV.XML.WS.Smev3.XML.Smev3_v1_1
{
    /// <summary>
    /// Basic types of the SMEV 3 message exchange 1.1 (urn://x-artefacts-smev-gov-ru/services/message-exchange/types/basic/1.1).
    /// </summary>
    public class SmevBasic_v3_1_1
    {
        /// <summary>
        /// Bound by every XmlType and XmlRoot in the class; a document in the 1.2 or 1.3 namespace
        /// does not deserialize into these types.
        /// </summary>
        public const string NAMESPACE = "urn://x-artefacts-smev-gov-ru/services/message-exchange/types/basic/1.1";

        /// <summary>
        /// Computed on each read from the resource path through AssemblyResources.GetResourceUri.
        /// </summary>
        public static string XSD => AssemblyResources.GetResourceUri("Resources/XSD/Smev3/v1_1/smev-message-exchange-basic-1.1.xsd");

        /// <summary>
        /// The business content of a message: one element of the service schema.
        /// </summary>
        [Serializable]
        [XmlType("MessagePrimaryContent", Namespace = NAMESPACE)]
        [XmlRoot("MessagePrimaryContent", Namespace = NAMESPACE, IsNullable = false)]
        public class MessagePrimaryContent
        {
            /// <summary>
            /// A single XmlElement, so the content is one root element of any name and namespace.
            /// </summary>
            [XmlAnyElement]
            public XmlElement Any { get; set; }
        }

        /// <summary>
        /// An XML-DSig signature (ds:Signature).
        /// </summary>
        [Serializable]
        [XmlType("XMLDSigSignatureType", Namespace = NAMESPACE)]
        public class XMLDSigSignatureType
        {
            /// <summary>
            /// The ds:Signature element is carried raw, with no XML-DSig model here.
            /// </summary>
            [XmlAnyElement]
            public XmlElement Any { get; set; }
        }

        /// <summary>
        /// An attachment carried in the message (MTOM or base64).
        /// </summary>
        [Serializable]
        [XmlType("AttachmentContentType", Namespace = NAMESPACE)]
        public class AttachmentContentType
        {
            [XmlElement("Id")]
            public string Id { get; set; }

            /// <summary>
            /// base64Binary: the bytes are read from and written as base64 text; null when the
            /// element is absent.
            /// </summary>
            [XmlElement("Content", DataType = "base64Binary")]
            public byte[] Content { get; set; }
        }

        /// <summary>
        /// Header of an attachment carried in the message.
        /// </summary>
        [Serializable]
        [XmlType("AttachmentHeaderType", Namespace = NAMESPACE)]
        public class AttachmentHeaderType
        {
            /// <summary>
            /// XML names are case-sensitive, so the lower-case contentId in the attribute must stay
            /// as it is; the property name does not affect the XML.
            /// </summary>
            [XmlElement("contentId")]
            public string contentId { get; set; }

            [XmlElement("MimeType")]
            public string MimeType { get; set; }

            /// <summary>
            /// The PKCS#7 signature bytes, carried as base64 text.
            /// </summary>
            [XmlElement("SignaturePKCS7", DataType = "base64Binary")]
            public byte[] SignaturePKCS7 { get; set; }
        }

        /// <summary>
        /// Header of an attachment kept in the file storage.
        /// </summary>
        [Serializable]
        [XmlType("RefAttachmentHeaderType", Namespace = NAMESPACE)]
        public class RefAttachmentHeaderType
        {
            [XmlElement("uuid")]
            public string uuid { get; set; }

            /// <summary>
            /// Kept as a string and not decoded, unlike the base64Binary fields.
            /// </summary>
            [XmlElement("Hash")]
            public string Hash { get; set; }

            [XmlElement("MimeType")]
            public string MimeType { get; set; }

            [XmlElement("SignaturePKCS7", DataType = "base64Binary")]
            public byte[] SignaturePKCS7 { get; set; }
        }

        /// <summary>
        /// Where to fetch an attachment from the file storage.
        /// </summary>
        [Serializable]
        [XmlType("FSAuthInfo", Namespace = NAMESPACE)]
        public class FSAuthInfo
        {
            /// <summary>
            /// The file-storage identifier of the attachment, paired with the credentials and file
            /// name below.
            /// </summary>
            [XmlElement("uuid")]
            public string uuid { get; set; }

            [XmlElement("UserName")]
            public string UserName { get; set; }

            [XmlElement("Password")]
            public string Password { get; set; }

            [XmlElement("FileName")]
            public string FileName { get; set; }
        }

        /// <summary>
        /// Which queued message a Get request takes.
        /// </summary>
        [Serializable]
        [XmlType("MessageTypeSelector", Namespace = NAMESPACE)]
        [XmlRoot("MessageTypeSelector", Namespace = NAMESPACE, IsNullable = false)]
        public class MessageTypeSelector
        {
            [XmlElement("NamespaceURI", DataType = "anyURI")]
            public string NamespaceURI { get; set; }

            [XmlElement("RootElementLocalName", DataType = "NCName")]
            public string RootElementLocalName { get; set; }

            /// <summary>
            /// A value type with no Specified flag, so XmlSerializer always writes it; a selector
            /// whose Timestamp is never set sends DateTime.MinValue.
            /// </summary>
            [XmlElement("Timestamp")]
            public DateTime Timestamp { get; set; }

            [XmlElement("NodeID")]
            public string NodeID { get; set; }

            /// <summary>
            /// An attribute, not an element. The ID type requires an NCName value, for example one
            /// that starts with a letter or underscore, not a digit.
            /// </summary>
            [XmlAttribute("Id", DataType = "ID")]
            public string Id { get; set; }
        }

        /// <summary>
        /// Signed time of a request.
        /// </summary>
        [Serializable]
        [XmlType("Timestamp", Namespace = NAMESPACE)]
        [XmlRoot("Timestamp", Namespace = NAMESPACE, IsNullable = false)]
        public class Timestamp
        {
            [XmlAttribute("Id", DataType = "ID")]
            public string Id { get; set; }

            /// <summary>
            /// Written as xs:dateTime text, and the DateTime Kind decides the suffix: Utc gives Z,
            /// Local gives an offset, Unspecified gives none.
            /// </summary>
            [XmlText]
            public DateTime Value { get; set; }
        }

        /// <summary>
        /// Status of the processing of a message by SMEV.
        /// </summary>
        [Serializable]
        [XmlType("AsyncProcessingStatus", Namespace = NAMESPACE)]
        [XmlRoot("AsyncProcessingStatus", Namespace = NAMESPACE, IsNullable = false)]
        public class AsyncProcessingStatus
        {
            [XmlElement("OriginalMessageId")]
            public string OriginalMessageId { get; set; }

            /// <summary>
            /// A plain string, so any category text deserializes without an enum check.
            /// </summary>
            [XmlElement("StatusCategory")]
            public string StatusCategory { get; set; }

            [XmlElement("StatusDetails")]
            public string StatusDetails { get; set; }

            /// <summary>
            /// Null when the status carries no SmevFault element.
            /// </summary>
            [XmlElement("SmevFault")]
            public SmevFault SmevFault { get; set; }
        }

        /// <summary>
        /// A fault SMEV reports.
        /// </summary>
        [Serializable]
        [XmlType("SmevFault", Namespace = NAMESPACE)]
        public class SmevFault
        {
            /// <summary>
            /// Code and Description are plain text elements.
            /// </summary>
            [XmlElement("Code")]
            public string Code { get; set; }

            [XmlElement("Description")]
            public string Description { get; set; }
        }

        /// <summary>
        /// Empty content.
        /// </summary>
        [Serializable]
        [XmlType("Void", Namespace = NAMESPACE)]
        [XmlRoot("Void", Namespace = NAMESPACE, IsNullable = false)]
        public class Void
        {
        }
    }
}
