using System.Xml.Serialization;

namespace Allabex.UploadService.SOA
{
    /// <summary>
    /// How <see cref="Wsdl"/> rewrites a description. Defaults: namespace correction and default
    /// namespaces on, SOAP 1.2 removal on, and an empty namespace set.
    /// </summary>
    public class WsdlSettings
    {
        public WsdlSettings()
        {
            Namespaces = new XmlSerializerNamespaces();
            CorrectNamespaces = true;
            UseDefaultNamespaces = true;
            RemoveSoap12 = true;
        }

        public XmlSerializerNamespaces Namespaces { get; set; }

        public bool UseDefaultNamespaces { get; set; }

        public bool CorrectNamespaces { get; set; }

        public bool RemoveSoap12 { get; set; }
    }
}
