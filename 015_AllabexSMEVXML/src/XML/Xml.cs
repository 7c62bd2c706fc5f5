using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.XML.Serialization;

namespace Allabex.SMEV.XML.XML;

/// <summary>
/// Base of the generated XML classes that serialize themselves: a subclass adds its namespace
/// prefixes to <see cref="Namespaces"/> (and the types the serializer must know to
/// <see cref="ExtraTypes"/>) in its constructor.
/// </summary>
[Serializable]
public abstract class Xml : IXml
{
    [XmlIgnore]
    public XmlSerializerNamespaces Namespaces { get; } = new XmlSerializerNamespaces();

    [XmlIgnore]
    public List<Type> ExtraTypes { get; } = new List<Type>();

    public string ToXmlString() => ToXmlString(EncodingExtension.UTF8);

    public string ToXmlString(System.Text.Encoding encoding) =>
        this.SerializeToXmlString(encoding, Namespaces, ExtraTypes);

    public XmlElement ToXmlElement() => this.SerializeToXmlElement(Namespaces, ExtraTypes);
}
