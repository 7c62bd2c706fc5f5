/*
 * Converts objects to and from XML text and files with XmlSerializer. Writing uses the object's
 * runtime type, while reading uses the caller's T. Both read paths forbid DTDs and have no
 * resolver, so a document with a DOCTYPE throws and nothing external is fetched.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.Core.Serialization
{
    /// <summary>
    /// XML serialization of objects to and from strings and files (XmlSerializer, UTF-8).
    /// </summary>
    public static class Serializer
    {
        public static string XmlSerializeToString(object obj)
        {
            // obj.GetType() makes a null argument throw, and a derived object is written as its
            // own type.
            var serializer = new XmlSerializer(obj.GetType());
            using (var writer = new StringWriter())
            {
                // A StringWriter reports UTF-16, so the XML declaration in the returned text says
                // utf-16 rather than UTF-8.
                serializer.Serialize(writer, obj);
                return writer.ToString();
            }
        }

        public static T XmlDeserialize<T>(string xml)
        {
            var serializer = new XmlSerializer(typeof(T));
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (var reader = XmlReader.Create(new StringReader(xml), settings))
                return (T)serializer.Deserialize(reader);
        }

        public static void XmlSerializeToFile(object obj, string path)
        {
            var serializer = new XmlSerializer(obj.GetType());
            // The false argument overwrites an existing file, and Encoding.UTF8 writes a
            // byte-order mark first.
            using (var writer = new StreamWriter(path, false, Encoding.UTF8))
                serializer.Serialize(writer, obj);
        }

        public static T XmlDeserializeFromFile<T>(string path)
        {
            var serializer = new XmlSerializer(typeof(T));
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (var reader = XmlReader.Create(path, settings))
                return (T)serializer.Deserialize(reader);
        }

        /// <summary>
        /// Makes a DataSet or DataTable serialize in the binary remoting format; other values are
        /// left as they are.
        /// </summary>
        public static void SetBinarySerializationFormat(this object value)
        {
            // Null and any other type match neither pattern and are left untouched.
            if (value is System.Data.DataSet dataSet)
                dataSet.RemotingFormat = System.Data.SerializationFormat.Binary;
            else if (value is System.Data.DataTable dataTable)
                dataTable.RemotingFormat = System.Data.SerializationFormat.Binary;
        }
    }
}
