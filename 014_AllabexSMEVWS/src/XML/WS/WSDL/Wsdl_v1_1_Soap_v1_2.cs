using System.Xml.Serialization;

namespace Allabex.SMEV.XML.WS.WSDL.XML.Wsdl_v1_1_Soap_v1_2
{
    /// <summary>
    /// SOAP 1.2 binding of WSDL 1.1 (http://schemas.xmlsoap.org/wsdl/soap12/): the address of a port.
    /// </summary>
    [XmlType("tAddress", Namespace = "http://schemas.xmlsoap.org/wsdl/soap12/")]
    [XmlRoot("address", Namespace = "http://schemas.xmlsoap.org/wsdl/soap12/", IsNullable = false)]
    public class tAddress
    {
        [XmlAttribute("location", DataType = "anyURI")]
        public string Location { get; set; }
    }

    /// <summary>
    /// SOAP 1.2 binding of WSDL 1.1: the SOAP action and style of an operation.
    /// </summary>
    [XmlType("tOperation", Namespace = "http://schemas.xmlsoap.org/wsdl/soap12/")]
    [XmlRoot("operation", Namespace = "http://schemas.xmlsoap.org/wsdl/soap12/", IsNullable = false)]
    public class tOperation
    {
        [XmlAttribute("soapAction", DataType = "anyURI")]
        public string SOAPAction { get; set; }

        [XmlAttribute("style")]
        public string Style { get; set; }
    }
}
