using System;
using System.Xml.Serialization;

namespace Allabex.SMU.XML.XML
{
    /// <summary>
    /// Base of the generated XML classes: a subclass adds its namespace prefixes to
    /// <see cref="Namespaces"/> in its constructor, and they are written on serialization.
    /// </summary>
    [Serializable]
    public abstract class Xml
    {
        [XmlIgnore]
        public XmlSerializerNamespaces Namespaces { get; } = new XmlSerializerNamespaces();
    }
}
