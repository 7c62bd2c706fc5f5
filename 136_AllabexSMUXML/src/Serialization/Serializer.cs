/*
 * Extension methods turn an object into an XmlElement or an XML string and read either back
 * through XmlSerializer. The serializing pair builds the serializer from the object's runtime
 * type, while the reading pair builds it from T.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.SMU.XML.Serialization
{
    /// <summary>
    /// Converts objects to and from XML through XmlSerializer.
    /// </summary>
    public static class Serializer
    {
        /// <summary>
        /// The object as the root element of a new document, with the given namespace prefixes.
        /// </summary>
        public static XmlElement SerializeToXmlElement<T>(this T obj, XmlSerializerNamespaces namespaces)
        {
            // Calling GetType on a null obj throws NullReferenceException.
            var xmlSerializer = new XmlSerializer(obj.GetType());
            var xmlDocument = new XmlDocument { PreserveWhitespace = true };
            // The navigator's writer fills the empty document; it is disposed before
            // DocumentElement is read, so the root is complete by then.
            using (var writer = xmlDocument.CreateNavigator().AppendChild())
            {
                xmlSerializer.Serialize(writer, obj, namespaces);
            }
            return xmlDocument.DocumentElement;
        }

        /// <summary>
        /// The object as XML text without a declaration; a null encoding is UTF-8.
        /// </summary>
        public static string SerializeToXmlString<T>(this T obj, Encoding encoding)
        {
            var xmlSerializer = new XmlSerializer(obj.GetType());
            // The default leaves out a byte-order mark; an encoding with a preamble writes it into
            // the stream, and GetString keeps it as a leading U+FEFF.
            encoding = encoding ?? new UTF8Encoding(false);
            var settings = new XmlWriterSettings
            {
                Encoding = encoding,
                OmitXmlDeclaration = true,
                Indent = false
            };
            using (var memoryStream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(memoryStream, settings))
                {
                    // Namespaces come only from an XML.Xml object; anything else passes null.
                    xmlSerializer.Serialize(writer, obj, (obj as XML.Xml)?.Namespaces);
                }
                // ToArray runs after the writer is disposed, so its buffered output is already in
                // the stream.
                return encoding.GetString(memoryStream.ToArray());
            }
        }

        public static T DeserializeFromXmlElement<T>(this XmlElement element)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new XmlNodeReader(element))
            {
                return (T)serializer.Deserialize(reader);
            }
        }

        public static T DeserializeFromXmlString<T>(this string xmlString)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (TextReader reader = new StringReader(xmlString))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
