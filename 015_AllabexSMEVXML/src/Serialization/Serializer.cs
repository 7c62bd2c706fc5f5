/*
 * Serializes objects into XmlDocument, XmlElement or string form and reads them back from an
 * element or a string. Every path that takes extra types gets its XmlSerializer through
 * GetXmlSerializer and the shared cache. The element and string readers that take only a type
 * build a fresh serializer on each call. Element deserialization can validate against named
 * schemas before XmlSerializer sees the data.
 */
using System.Collections.Concurrent;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.Utils;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.XML.XML;

namespace Allabex.SMEV.XML.Serialization;

/// <summary>
/// Converts objects to and from XML via XmlSerializer. Serializers are reused per type and extra-type
/// set; extra types and schemas apply per call.
/// </summary>
public static class Serializer
{
    /// <summary>
    /// Keyed by assembly-qualified names, so the same extra types given in another order occupy a
    /// separate entry.
    /// </summary>
    private static readonly ConcurrentDictionary<string, XmlSerializer> SerializerCache = new();
    /// <summary>
    /// Uses the object's own namespace prefixes and extra types, so the root element carries the
    /// prefixes it declares.
    /// </summary>
    public static XmlElement SerializeToXmlElement<T>(this T obj) where T : IXml =>
        obj.SerializeToXmlElement(obj.Namespaces, obj.ExtraTypes);

    public static XmlElement SerializeToXmlElement<T>(this T obj, XmlSerializerNamespaces namespaces, 
        IEnumerable<Type>? extraTypes = null)
    {
        var doc = obj.SerializeToXmlDocument(namespaces, extraTypes);
        return doc.DocumentElement;
    }
    
    public static XmlDocument SerializeToXmlDocument<T>(this T obj, XmlSerializerNamespaces namespaces) =>
        obj.SerializeToXmlDocument(namespaces, default);
    
    public static XmlDocument SerializeToXmlDocument<T>(this T obj, XmlSerializerNamespaces namespaces,
        IEnumerable<Type>? extraTypes)
    {
        // The runtime type is used, so a derived object serializes as itself and obj must not be
        // null.
        var xmlSerializer = GetXmlSerializer(obj.GetType(), extraTypes);
        // PreserveWhitespace keeps the whitespace-only text nodes that the serializer writes
        // instead of dropping them.
        var xmlDocument = new XmlDocument {PreserveWhitespace = true};
        using var writer = xmlDocument.CreateNavigator()?.AppendChild() 
                           ?? throw new NullReferenceException("writer");
        xmlSerializer.Serialize(writer, obj, namespaces);
        return xmlDocument;
    }

    public static string SerializeToXmlString<T>(this T obj, System.Text.Encoding encoding) where T : IXml =>
        obj.SerializeToXmlString(encoding, obj.Namespaces, obj.ExtraTypes);
    
    public static string SerializeToXmlString<T>(this T obj, System.Text.Encoding encoding,
        XmlSerializerNamespaces namespaces, IEnumerable<Type>? extraTypes = null)
    {
        var xmlSerializer = GetXmlSerializer(obj.GetType(), extraTypes);
        encoding ??= EncodingExtension.UTF8;
        // Fragment conformance with no declaration yields only the element markup, which suits
        // embedding it in another document.
        var settings = new XmlWriterSettings
        {
            Encoding = encoding,
            OmitXmlDeclaration = true,
            ConformanceLevel = ConformanceLevel.Fragment,
            Indent = false
        };
        using var memoryStream = new MemoryStream();
        using var writer = XmlWriter.Create(memoryStream, settings);
        writer.WriteWhitespace("");
        xmlSerializer.Serialize(writer, obj, namespaces);
        // The writer buffers its output, so it must be flushed before the stream is read.
        writer.Flush();
        // An encoding that emits a preamble leaves a byte order mark at the start. It decodes to
        // U+FEFF and is trimmed.
        var result = encoding.GetString(memoryStream.ToArray()).TrimStart('\uFEFF');
        return result;
    }

    private static XmlSerializer GetXmlSerializer(Type type, IEnumerable<Type>? extraTypes)
    {
        var types = extraTypes == null 
            ? Type.EmptyTypes 
            : extraTypes.ToArray();
        // For example, type A with extras [B] gives "A-name|B-name", and with no extras the key is
        // A's name alone.
        var key = string.Join("|", new[] {type}.Concat(types).Select(t => t.AssemblyQualifiedName));
        // The framework does not cache the (type, extraTypes) constructor, so reusing the instance
        // avoids generating a new serializer assembly on each call.
        var xmlSerializer = SerializerCache.GetOrAdd(key, _ => new XmlSerializer(type, types));
        return xmlSerializer;
    }
    
    public static T DeserializeFromXmlElement<T>(this XmlElement element, Type[]? extraTypes, string[]? xsds)
    {
        var result = (T) element.DeserializeFromXmlElement(typeof(T), extraTypes, xsds);
        return result;
    }

    public static T DeserializeFromXmlElement<T>(this XmlElement element, Type? type = default)
    {
        type ??= typeof(T);
        // The type may differ from T. The result is cast to T, which throws InvalidCastException
        // if it is not assignable.
        var result = (T) element.DeserializeFromXmlElement(type);
        return result;
    }

    public static object DeserializeFromXmlElement(this XmlElement element, Type type, Type[]? extraTypes, 
        string[]? xsds)
    {
        var serializer = GetXmlSerializer(type, extraTypes);
        var result = DeserializeFromXmlElement(serializer, element, xsds);
        return result;
    }

    public static object DeserializeFromXmlElement(this XmlElement element, Type type)
    {
        // Without extra types, this constructor is used directly and the cache is bypassed.
        var serializer = new XmlSerializer(type);
        var result = DeserializeFromXmlElement(serializer, element, default);
        return result;
    }

    private static object DeserializeFromXmlElement(XmlSerializer serializer, XmlElement element, string[]? xsds)
    {
        var settings = new XmlReaderSettings();
        // Without schema names, the default settings apply and no validation takes place.
        if (xsds != null && xsds.Length != 0)
        {
            var schemaSet = XmlHelper.GetEmbeddedXmlSchemaSet(xsds);
            settings.Schemas = schemaSet;
            // Only the given schemas are used: the input can neither name nor carry its own.
            settings.ValidationType = ValidationType.Schema;
            settings.ValidationFlags = System.Xml.Schema.XmlSchemaValidationFlags.None;
        }
         
        // XmlNodeReader reads the element in place, so no text round trip is needed.
        using var nodeReader = new XmlNodeReader(element);
        using var reader = XmlReader.Create(nodeReader, settings);
        // No validation event handler is set, so schema errors surface as exceptions from
        // Deserialize.
        var result = serializer.Deserialize(reader);
        return result;
    }
    
    public static T DeserializeFromXmlString<T>(this string xmlString, Type? type = default)
    {
        type ??= typeof(T);
        var result = (T) xmlString.DeserializeFromXmlString(type);
        return result;
    }
    
    public static object DeserializeFromXmlString(this string xmlString, Type type)
    {
        var serializer = new XmlSerializer(type);
        object result;
        using (TextReader reader = new StringReader(xmlString))
        {
            result = serializer.Deserialize(reader);
        }

        return result;
    }
}
