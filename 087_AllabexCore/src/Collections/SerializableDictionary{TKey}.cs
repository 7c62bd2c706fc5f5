using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Allabex.Core.Collections
{
    /// <summary>
    /// A dictionary of values of any type that serializes to XML (as "item" elements with a "key", the
    /// "type" of the value and the "value") and in binary form: the selected values and attributes the
    /// screens hand to each other.
    /// </summary>
    [Serializable]
    [XmlRoot("objectdictionary")]
    public class SerializableDictionary<TKey> : Dictionary<TKey, object>, IXmlSerializable
    {
        public SerializableDictionary()
        {
        }

        public SerializableDictionary(IEqualityComparer<TKey> comparer) : base(comparer)
        {
        }

        public SerializableDictionary(IDictionary<TKey, object> dictionary) : base(dictionary)
        {
        }

#if NETFRAMEWORK
        protected SerializableDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
#endif

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            var keySerializer = new XmlSerializer(typeof(TKey));

            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();
            if (wasEmpty)
                return;

            while (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement("item");
                reader.ReadStartElement("key");
                var key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement("type");
                var type = Type.GetType(reader.ReadString(), true);
                reader.ReadEndElement();
                reader.ReadStartElement("value");
                var value = new XmlSerializer(type).Deserialize(reader);
                reader.ReadEndElement();
                Add(key, value);
                reader.ReadEndElement();
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            var keySerializer = new XmlSerializer(typeof(TKey));

            foreach (var pair in this)
            {
                var type = pair.Value.GetType();
                writer.WriteStartElement("item");
                writer.WriteStartElement("key");
                keySerializer.Serialize(writer, pair.Key);
                writer.WriteEndElement();
                writer.WriteStartElement("type");
                writer.WriteValue(type.AssemblyQualifiedName);
                writer.WriteEndElement();
                writer.WriteStartElement("value");
                new XmlSerializer(type).Serialize(writer, pair.Value);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
    }
}
