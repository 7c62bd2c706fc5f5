/*
 * Reads just enough of a WSDL 1.1 document with XmlSerializer to map services to ports, ports to
 * bindings, and bindings to operations. A port names its binding by qualified name, and the
 * endpoint address and SOAP details arrive as raw XmlElement objects in the Any lists for callers
 * to inspect. Every list starts out empty, so a document with no bindings, services, ports or
 * operations yields empty lists rather than null. Children not mapped here, and not collected by
 * an Any list, are skipped by XmlSerializer without an error.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.WS.WSDL.XML.Wsdl_v1_1
{
    /// <summary>
    /// WSDL 1.1 (http://schemas.xmlsoap.org/wsdl/): the parts a client reads to find operations and
    /// their addresses; other parts are skipped.
    /// </summary>
    public static class WsdlNamespace
    {
        public const string NAMESPACE = "http://schemas.xmlsoap.org/wsdl/";
    }

    /// <summary>
    /// Only binding and service are mapped. Other definitions children such as types, message and
    /// portType are dropped on read, because this type has no XmlAnyElement.
    /// </summary>
    [XmlType("tDefinitions", Namespace = WsdlNamespace.NAMESPACE)]
    [XmlRoot("definitions", Namespace = WsdlNamespace.NAMESPACE, IsNullable = false)]
    public class tDefinitions
    {
        [XmlAttribute("name", DataType = "NCName")]
        public string Name { get; set; }

        [XmlAttribute("targetNamespace", DataType = "anyURI")]
        public string TargetNamespace { get; set; }

        /// <summary>
        /// Repeated binding elements directly under definitions; XmlSerializer adds to the
        /// pre-created list.
        /// </summary>
        [XmlElement("binding")]
        public List<tBinding> Bindings { get; set; } = new List<tBinding>();

        [XmlElement("service")]
        public List<tService> Services { get; set; } = new List<tService>();
    }

    [XmlType("tService", Namespace = WsdlNamespace.NAMESPACE)]
    public class tService
    {
        [XmlAttribute("name", DataType = "NCName")]
        public string Name { get; set; }

        [XmlElement("port")]
        public List<tPort> Ports { get; set; } = new List<tPort>();
    }

    [XmlType("tPort", Namespace = WsdlNamespace.NAMESPACE)]
    public class tPort
    {
        [XmlAttribute("name", DataType = "NCName")]
        public string Name { get; set; }

        /// <summary>
        /// The prefix is resolved against in-scope namespaces on read. For example, "tns:B" with
        /// tns bound to TargetNamespace matches the tBinding whose Name is "B".
        /// </summary>
        [XmlAttribute("binding")]
        public XmlQualifiedName Binding { get; set; }

        /// <summary>
        /// Extension elements of the port, e.g. soap:address.
        /// </summary>
        [XmlAnyElement]
        public List<XmlElement> Any { get; set; } = new List<XmlElement>();
    }

    [XmlType("tBinding", Namespace = WsdlNamespace.NAMESPACE)]
    public class tBinding
    {
        [XmlAttribute("name", DataType = "NCName")]
        public string Name { get; set; }

        [XmlAttribute("type")]
        public XmlQualifiedName Type { get; set; }

        [XmlElement("operation")]
        public List<tBindingOperation> Operations { get; set; } = new List<tBindingOperation>();

        /// <summary>
        /// Collects unmapped binding children, such as soap:binding.
        /// </summary>
        [XmlAnyElement]
        public List<XmlElement> Any { get; set; } = new List<XmlElement>();
    }

    [XmlType("tBindingOperation", Namespace = WsdlNamespace.NAMESPACE)]
    public class tBindingOperation
    {
        [XmlAttribute("name", DataType = "NCName")]
        public string Name { get; set; }

        /// <summary>
        /// Extension elements of the operation (soap:operation) and its input and output.
        /// </summary>
        [XmlAnyElement]
        public List<XmlElement> Any { get; set; } = new List<XmlElement>();
    }
}
