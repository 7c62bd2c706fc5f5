using Allabex.Core.Data;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml;

namespace Allabex.SMEV.DomainObjects.Adapters
{
    /// <summary>
    /// Serialized as a data element with each row as a repeated row child, not wrapped in an extra
    /// list element.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "data")]
    public class XmlProtData
    {
        [XmlElement(ElementName = "row")]
        public List<XmlProtRow> Rows { get; set; } = new List<XmlProtRow>();

        public XmlProtData() { }
    }


    [Serializable]
    public class XmlProtRow : IXmlSerializable
    {
        /// <summary>
        /// Keys are XML attribute names, so each row holds at most one value per name; later
        /// duplicates overwrite earlier ones.
        /// </summary>
        private Dictionary<string, string> m_data = new Dictionary<string, string>();

        public XmlProtRow() { }

        public string this[string key]
        {
            // A missing key yields null instead of throwing, so absent columns read as null.
            get => m_data.TryGetValue(key, out var result) ? result : null;
            set => m_data[key] = value;
        }

        /// <summary>
        /// Returning null is what IXmlSerializable expects when no schema is supplied.
        /// </summary>
        public XmlSchema GetSchema() => null;


        public void WriteXml(XmlWriter writer)
        {
            // Keys must be valid XML attribute names or the writer throws; attribute order follows
            // dictionary enumeration.
            foreach (var row in m_data)
            {
                // Записываем все значения строки
                // как атрибуты элемента 'row'
                writer.WriteAttributeString(row.Key, row.Value);
            }
        }

        /// <summary>
        /// The reader starts on the row element; the method must leave it past the element or the
        /// serializer loses its position.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // Очищаем предыдущее значение
            m_data.Clear();
            // Если атрибутов нет, пропускаем элемент и выходим.
            if (!reader.HasAttributes)
            {
                // Skip also consumes any child content, so rows without attributes load as empty.
                reader.Skip();
                return;
            }

            // Переходим на первый аттрибут
            reader.MoveToFirstAttribute();
            // do-while is safe because HasAttributes guaranteed a first attribute.
            do
            {
                // Кладём в словарь значение аттрибута
                m_data[reader.Name] = reader.Value;
            } while (reader.MoveToNextAttribute()); // Пока есть аттрибуты, продолжаем цикл
            // Возвращается к элементу у которого находились аттрибуты.
            reader.MoveToElement();
            // Skip moves past the whole element, including any children, which are ignored.
            reader.Skip();// чтение элемента вместе с завершающим
        }


    }
}
