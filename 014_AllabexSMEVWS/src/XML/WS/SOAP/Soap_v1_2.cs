/*
 * SOAP 1.2 counterpart of the 1.1 classes for XmlSerializer. Envelope, Header, Body and Detail
 * have the same shape, with raw element lists. The Fault is structured: a Code that can nest
 * Subcodes, and a Reason holding Text items tagged with xml:lang. Elements with no Form setting
 * take this namespace, so unlike in 1.1 the fault's children are namespace-qualified.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.XML.WS.SOAP.XML.Soap;

namespace Allabex.SMEV.XML.WS.SOAP.XML
{
    /// <summary>
    /// SOAP 1.2 envelope, in the namespace SoapHelper takes for SOAP 1.2.
    /// </summary>
    public class Soap_v1_2
    {
        /// <summary>
        /// Named by every XmlType and XmlRoot below; a 1.1 envelope does not deserialize into these
        /// classes.
        /// </summary>
        public const string NAMESPACE = "http://www.w3.org/2003/05/soap-envelope";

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
            /// Lets callers holding a SoapEnvelope reach this Body as a SoapBody.
            /// </summary>
            SoapBody SoapEnvelope.Body => Body;
        }

        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot("Header", Namespace = NAMESPACE, IsNullable = false)]
        public class Header
        {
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
            /// No attribute: it is serialized as element Code, named after the property.
            /// </summary>
            public Faultcode Code { get; set; }

            /// <summary>
            /// Reason is a wrapper element whose Text children each become one Reasontext.
            /// </summary>
            [XmlArrayItem("Text", IsNullable = false)]
            public List<Reasontext> Reason { get; set; }

            [XmlElement(DataType = "anyURI")]
            public string Node { get; set; }

            [XmlElement(DataType = "anyURI")]
            public string Role { get; set; }

            public Detail Detail { get; set; }

            /// <summary>
            /// Takes only the first Text. With Texts "A" (ru) and "B" (en), the result is "A". It
            /// is null when Reason is absent or empty.
            /// </summary>
            string SoapFault.FaultText => Reason?.FirstOrDefault()?.Value;
        }

        [XmlType(Namespace = NAMESPACE)]
        public class Faultcode
        {
            public XmlQualifiedName Value { get; set; }

            /// <summary>
            /// Recursive, so a chain of Subcodes of any depth maps to nested objects.
            /// </summary>
            public Faultcode Subcode { get; set; }
        }

        [XmlType(Namespace = NAMESPACE)]
        public class Reasontext
        {
            /// <summary>
            /// Written as xml:lang, in the XML namespace rather than the SOAP one.
            /// </summary>
            [XmlAttribute("lang", Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/XML/1998/namespace")]
            public string Lang { get; set; }

            /// <summary>
            /// The character content of the Text element.
            /// </summary>
            [XmlText]
            public string Value { get; set; }
        }

        [XmlType(Namespace = NAMESPACE)]
        public class Detail
        {
            [XmlAnyElement]
            public List<XmlElement> Any { get; set; }
        }
    }
}
