using System;
using System.Collections;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

#nullable enable

namespace Allabex.Utilities.Serialization;

/// <summary>
/// Сериализуемый список объектов произвольных типов. Каждый элемент пишется как
/// <see cref="SerializableObject"/> (тип и значение), поэтому при чтении работают и стабы
/// <see cref="TypeSpooferForArrayList"/>
/// </summary>
[Serializable]
[XmlRoot("arraylist")]
public class SerializableArrayList : ArrayList, IXmlSerializable
{
    /// <summary>
    /// Конструктор
    /// </summary>
    public SerializableArrayList() { }
    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="collection">Исходная коллекция</param>
    public SerializableArrayList(ICollection collection) : base(collection) { }


    /// <summary>
    /// Возвращает <see cref="XmlSchema"/>, описывающий объект для serialize/deserialize
    /// </summary>
    /// <returns>Схема</returns>
    public XmlSchema? GetSchema()
    {
        return null;
    }


    /// <summary>
    /// Выполняет десериализацию
    /// </summary>
    /// <param name="reader">Читатель данных</param>
    public void ReadXml(XmlReader reader)
    {
        bool wasEmpty = reader.IsEmptyElement;
        reader.Read();
        if (wasEmpty) return;

        reader.MoveToContent();
        while (reader.NodeType != XmlNodeType.EndElement)
        {
            // Each "item" element is read whole by SerializableObject, which leaves the reader on
            // the next node.
            var item = new SerializableObject();
            item.ReadXml(reader);
            Add(item.EnclosedObject);
        }
        reader.ReadEndElement();
    }


    /// <summary>
    /// Выполняет сериализацию
    /// </summary>
    /// <param name="writer">Писатель данных</param>
    public void WriteXml(XmlWriter writer)
    {
        foreach (object? item in this)
        {
            writer.WriteStartElement("item");
            new SerializableObject(item).WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}
