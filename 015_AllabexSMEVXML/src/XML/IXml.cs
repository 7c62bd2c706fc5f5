/*
 * A contract for objects that carry their own namespace prefixes and extra serializer types and
 * can render themselves as XML.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.XML;

public interface IXml
{
    public XmlSerializerNamespaces Namespaces { get; }
    
    public List<Type> ExtraTypes { get; }

    public string ToXmlString();
        
    public string ToXmlString(System.Text.Encoding encoding);

    public XmlElement ToXmlElement();
}
