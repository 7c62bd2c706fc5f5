/*
 * Binds SOAP 1.1 messages to classes for XmlSerializer. Envelope holds a Header and a Body, and
 * Header, Body and Detail keep their children as raw XmlElement lists, so any payload passes
 * through without being parsed here. Envelope and Fault also implement the version-neutral
 * SoapEnvelope and SoapFault, so a caller can read the body and the fault text without knowing
 * which SOAP version arrived.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.XML.WS.SOAP.XML.Soap;

namespace Allabex.SMEV.XML.WS.SOAP.XML
{
    /// <summary>
    /// SOAP 1.1 envelope (http://schemas.xmlsoap.org/soap/envelope/).
    /// </summary>
    public class Soap_v1_1
    {
        /// <summary>
        /// Every XmlType and XmlRoot below names this namespace, so a document in another namespace
        /// does not match Envelope.
        /// </summary>
        public const string NAMESPACE = "http://schemas.xmlsoap.org/soap/envelope/";

        /// <summary>
        /// A prefix and namespace pair, built anew on each read.
        /// </summary>
        public static XmlQualifiedName QualifiedName => new XmlQualifiedName("soap", NAMESPACE);

        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot("Envelope", Namespace = NAMESPACE, IsNullable = false)]
        public class Envelope : SoapEnvelope
        {
            [XmlElement("Header")]
            public Header Header { get; set; }

            [XmlElement("Body")]
            public Body Body { get; set; }

            /// <summary>
            /// Explicit, so the typed Body stays the public property while the interface view
            /// returns the same object.
            /// </summary>
            SoapBody SoapEnvelope.Body => Body;
        }

        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot("Header", Namespace = NAMESPACE, IsNullable = false)]
        public class Header
        {
            /// <summary>
            /// XmlAnyElement takes every child element, whatever its name or namespace.
            /// </summary>
            [XmlAnyElement]
            public List<XmlElement> Any { get; set; }
        }

        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot("Body", Namespace = NAMESPACE, IsNullable = false)]
        public class Body : SoapBody
        {
            [XmlAnyElement]
            public List<XmlElement> Any { get; set; }
        }

        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot("Fault", Namespace = NAMESPACE, IsNullable = false)]
        public class Fault : SoapFault
        {
            /// <summary>
            /// Unqualified: the fault's child elements are written and read with no namespace,
            /// unlike Header and Body.
            /// </summary>
            [XmlElement("faultcode", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
            public XmlQualifiedName FaultCode { get; set; }

            [XmlElement("faultstring", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
            public string FaultString { get; set; }

            [XmlElement("faultactor", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "anyURI")]
            public string FaultActor { get; set; }

            [XmlElement("detail", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
            public Detail Detail { get; set; }

            /// <summary>
            /// The faultstring text as given; null when that element is absent.
            /// </summary>
            string SoapFault.FaultText => FaultString;
        }

        [XmlType(Namespace = NAMESPACE)]
        public class Detail
        {
            [XmlAnyElement]
            public List<XmlElement> Any { get; set; }
        }
    }
}
