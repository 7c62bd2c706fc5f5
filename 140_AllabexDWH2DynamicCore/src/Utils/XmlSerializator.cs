/*
 * Turns a T into an XML string and back, sharing one XmlSerializer built once per closed type T.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.DWH2.Dynamic.Core.Utils
{
    /// <summary>
    /// XML (de)serialization of T through XmlSerializer, to and from a string.
    /// </summary>
    public static class XmlSerializator<T>
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(T));

        public static string Serialize(T value)
        {
            using (var writer = new StringWriter())
            {
                // Disposing the XmlWriter before ToString flushes its buffered output into the
                // StringWriter; the XML declaration is left out.
                using (var xmlWriter = XmlWriter.Create(writer, new XmlWriterSettings { OmitXmlDeclaration = true }))
                    Serializer.Serialize(xmlWriter, value);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Malformed or mismatched XML makes Deserialize throw InvalidOperationException.
        /// </summary>
        public static T DeSerialize(string xml)
        {
            using (var reader = new StringReader(xml))
                return (T)Serializer.Deserialize(reader);
        }
    }
}
