using System.Xml;

namespace Allabex.SMEV.XML.W3C
{
    /// <summary>
    /// The W3C XML Schema instance namespace, declared with its usual "xsi" prefix.
    /// </summary>
    public static class XMLSchemaInstance
    {
        public const string NAMESPACE = "http://www.w3.org/2001/XMLSchema-instance";

        public static readonly XmlQualifiedName QualifiedName = new XmlQualifiedName("xsi", NAMESPACE);
    }
}
