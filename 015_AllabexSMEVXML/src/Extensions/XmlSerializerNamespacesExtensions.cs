/*
 * Registers an XmlQualifiedName as a namespace binding, with its Name used as the prefix and its
 * Namespace as the URI.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Extensions;

public static class XmlSerializerNamespacesExtensions
{
    public static void Add(this XmlSerializerNamespaces namespaces, XmlQualifiedName name)
    {
        if (namespaces == null) throw new ArgumentNullException(nameof(namespaces));
        namespaces.Add(name.Name, name.Namespace);
    }
}
