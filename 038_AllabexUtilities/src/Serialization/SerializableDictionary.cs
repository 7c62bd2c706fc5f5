/*
 * Gives three Dictionary subclasses and a single-object wrapper their own XML form through
 * IXmlSerializable: each entry becomes an item element holding key and value children, written and
 * read in that fixed order. Keys and typed values go through serializers from
 * XmlStreamSerializer.GetSerializer. The object-valued dictionary and the wrapper also write a
 * type element, using GetFuzzyQualifiedName, so reading can pick a serializer for the runtime
 * type. The wrapper resolves that name through TypeSpooferForArrayList, and it stores XDocument
 * values as Base64 text. Each WriteXml writes only the contents, and each ReadXml consumes the
 * whole element, including its start and end tags.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

#nullable enable

namespace Allabex.Utilities.Serialization;

#region Модели

/// <summary>
/// Сериализуемый словарь. Ключ - значение
/// </summary>
/// <typeparam name="TKey">Тип ключа</typeparam>
/// <typeparam name="TValue">Тип объекта</typeparam>
[Serializable]
[XmlRoot("dictionary")]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
{
    /// <summary>
    /// Конструктор
    /// </summary>
    [DebuggerStepThrough]
    public SerializableDictionary() { }
    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="dictionary">Исходный словарь</param>
    [DebuggerStepThrough]
    public SerializableDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary) { }
    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="dictionary">Исходный словарь</param>
    /// <param name="comparer">Правила проверки ключей</param>
    [DebuggerStepThrough]
    public SerializableDictionary(IDictionary<TKey, TValue> dictionary,IEqualityComparer<TKey> comparer) : base(dictionary, comparer) { }
    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="comparer">Правила проверки ключей</param>
    [DebuggerStepThrough]
    public SerializableDictionary(IEqualityComparer<TKey> comparer) : base(comparer) { }


    /// <summary>
    /// Возвращает <see cref="XmlSchema"/>, описывающий объект для serialize/deserialize
    /// </summary>
    /// <returns>Схема</returns>
    public XmlSchema? GetSchema()
    {
        // XmlSerializer does not need a schema for IXmlSerializable types, so null is returned.
        return null;
    }


    /// <summary>
    /// Выполняет десериализацию
    /// </summary>
    /// <param name="reader">Читатель данных</param>
    public void ReadXml(XmlReader reader)
    {
        // IsEmptyElement has to be read before Read moves past the start tag. A self-closing
        // dictionary element has no end tag, so the method returns right after Read instead of
        // calling ReadEndElement.
        bool wasEmpty = reader.IsEmptyElement;
        reader.Read();
        if (wasEmpty) return;

        // Both serializers are fetched once per call and reused for every item.
        var keySerializer = XmlStreamSerializer.GetSerializer(typeof(TKey));
        var valueSerializer = XmlStreamSerializer.GetSerializer(typeof(TValue));

        // Each pass consumes one item; an element with any other name or order makes
        // ReadStartElement throw XmlException.
        while (reader.NodeType != XmlNodeType.EndElement)
        {
            reader.ReadStartElement("item");
            reader.ReadStartElement("key");
            // Deserialize reads the key's own root element nested inside key, which matches what
            // Serialize writes in WriteXml.
            var key = (TKey)keySerializer.Deserialize(reader);
            reader.ReadEndElement();
            reader.ReadStartElement("value");
            var value = (TValue)valueSerializer.Deserialize(reader);
            reader.ReadEndElement();
            // Add throws ArgumentException on a repeated key, leaving the items read before it
            // already in the dictionary.
            Add(key, value);
            reader.ReadEndElement();
            // Skips whitespace between items so the loop condition sees either the next item or
            // the dictionary's end tag.
            reader.MoveToContent();
        }
        // Consumes the dictionary's end tag so the caller's reader is left after this element.
        reader.ReadEndElement();
    }


    /// <summary>
    /// Выполняет сериализацию
    /// </summary>
    /// <param name="writer">Писатель данных</param>
    public void WriteXml(XmlWriter writer)
    {
        // No wrapper element is written here; the caller writes the dictionary's own element
        // around these items.
        var keySerializer = XmlStreamSerializer.GetSerializer(typeof(TKey));
        var valueSerializer = XmlStreamSerializer.GetSerializer(typeof(TValue));

        // Items are written in the dictionary's enumeration order.
        foreach (var pair in this)
        {
            writer.WriteStartElement("item");
            writer.WriteStartElement("key");
            keySerializer.Serialize(writer, pair.Key);
            writer.WriteEndElement();
            writer.WriteStartElement("value");
            valueSerializer.Serialize(writer, pair.Value);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
#endregion


#region Модели

/// <summary>
/// Сериализуемый словарь. Ключ - неопределенный тип
/// </summary>
/// <typeparam name="TKey">Тип объекта</typeparam>
[Serializable]
[XmlRoot("objectdictionary")]
public class SerializableDictionary<TKey> : Dictionary<TKey, object>, IXmlSerializable
{
    /// <summary>
    /// Конструктор
    /// </summary>
    public SerializableDictionary() { }
    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="dictionary">Исходный словарь</param>
    public SerializableDictionary(IDictionary<TKey, object> dictionary) : base(dictionary) { }
    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="dictionary">Исходный словарь</param>
    /// <param name="comparer">Правила проверки ключей</param>
    public SerializableDictionary(IDictionary<TKey, object> dictionary, IEqualityComparer<TKey> comparer) : base(dictionary, comparer) { }
    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="comparer">Правила проверки ключей</param>
    public SerializableDictionary(IEqualityComparer<TKey> comparer) : base(comparer) { }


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

        // Only the key type is fixed; a value serializer is chosen per item from its type element.
        var keySerializer = XmlStreamSerializer.GetSerializer(typeof(TKey));

        while (reader.NodeType != XmlNodeType.EndElement)
        {
            reader.ReadStartElement("item");
            reader.ReadStartElement("key");
            var key = (TKey)keySerializer.Deserialize(reader);
            reader.ReadEndElement();
            reader.ReadStartElement("type");
            string typeName = reader.ReadString() ;
            reader.ReadEndElement();
            // With throwOnError set, GetType itself throws for a name it cannot resolve; the null
            // check only covers the nullable return type.
            Type type = Type.GetType(typeName, true) ?? throw new NullReferenceException($"Type name '{typeName}' not found");
            reader.ReadStartElement("value");
            // The serializer is built for the type named in the data, so each item may hold a
            // different runtime type.
            var serializer = XmlStreamSerializer.GetSerializer(type);
            object value = serializer.Deserialize(reader);
            reader.ReadEndElement();
            // A repeated key throws here, as in the generic dictionary.
            Add(key, value);
            reader.ReadEndElement();
            reader.MoveToContent();
        }
        reader.ReadEndElement();
    }


    /// <summary>
    /// Выполняет сериализацию
    /// </summary>
    /// <param name="writer">Писатель данных</param>
    public void WriteXml(XmlWriter writer)
    {
        var keySerializer = XmlStreamSerializer.GetSerializer(typeof(TKey));

        foreach (var pair in this)
        {
            writer.WriteStartElement("item");
            writer.WriteStartElement("key");
            keySerializer.Serialize(writer, pair.Key);
            writer.WriteEndElement();
            object target = pair.Value;
            // The runtime type of the value, not object, decides the stored type name and
            // serializer; a null value has no type and throws NullReferenceException here.
            Type objectType = target.GetType();
            writer.WriteStartElement("type");
            // For GAC assemblies the name is fully assembly-qualified; otherwise it is the full
            // type name plus the assembly's simple name, which the reader resolves with
            // Type.GetType.
            writer.WriteValue(objectType.GetFuzzyQualifiedName());
            writer.WriteEndElement();
            writer.WriteStartElement("value");
            var valueSerializer = XmlStreamSerializer.GetSerializer(objectType);
            valueSerializer.Serialize(writer, target);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
#endregion


#region Модели

/// <summary>
/// Сериализуемый словарь, хранит пару "строка-строка"
/// </summary>
[Serializable]
[XmlRoot("stringdictionary")]
public class SerializableDictionary : Dictionary<string, string>, IXmlSerializable
{
    /// <summary>
    /// Конструктор
    /// </summary>
    public SerializableDictionary() { }
    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="dictionary">Исходный словарь</param>
    public SerializableDictionary(IDictionary<string, string> dictionary) : base(dictionary) { }
    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="dictionary">Исходный словарь</param>
    /// <param name="comparer">Правила проверки ключей</param>
    public SerializableDictionary(IDictionary<string, string> dictionary, IEqualityComparer<string> comparer) : base(dictionary, comparer) { }
    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="comparer">Правила проверки ключей</param>
    public SerializableDictionary(IEqualityComparer<string> comparer) : base(comparer) { }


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

        while (reader.NodeType != XmlNodeType.EndElement)
        {
            reader.ReadStartElement("item");
            reader.ReadStartElement("key");
            // Keys and values are read as plain text, with no nested serializer element, matching
            // WriteValue in WriteXml.
            var key = reader.ReadContentAsString();
            reader.ReadEndElement();
            reader.ReadStartElement("value");
            var value = reader.ReadContentAsString();
            reader.ReadEndElement();
            Add(key, value);
            reader.ReadEndElement();
            reader.MoveToContent();
        }
        reader.ReadEndElement();
    }


    /// <summary>
    /// Выполняет сериализацию
    /// </summary>
    /// <param name="writer">Писатель данных</param>
    public void WriteXml(XmlWriter writer)
    {
        foreach (var pair in this)
        {
            writer.WriteStartElement("item");
            writer.WriteStartElement("key");
            writer.WriteValue(pair.Key);
            writer.WriteEndElement();
            writer.WriteStartElement("value");
            // Marks the value with xml:space="preserve" so readers that honour it keep leading,
            // trailing and repeated whitespace; keys are written without it.
            writer.WriteAttributeString("space", "http://www.w3.org/XML/1998/namespace", "preserve");
            // WriteValue escapes markup characters, so any string value round-trips as text.
            writer.WriteValue(pair.Value);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
#endregion


#region Модели

/// <summary>
/// Сериализуемый объект
/// </summary>
[Serializable]
[XmlRoot("SerializableObject")]
public class SerializableObject : IXmlSerializable
{
    /// <summary>
    /// Конструктор
    /// </summary>
    [DebuggerStepThrough]
    public SerializableObject() { }
    /// <summary>
    /// Конструктор
    /// </summary>
    [DebuggerStepThrough]
    public SerializableObject(object? enclosedObject)
    {
        EnclosedObject = enclosedObject;
    }


    /// <summary>
    /// Объект
    /// </summary>
    public object? EnclosedObject{ get; set; }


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
        // Consumes the wrapper's start tag; an end tag right after it means the wrapper holds no
        // type and value.
        reader.ReadStartElement();

        if (reader.NodeType != XmlNodeType.EndElement)
        {
            reader.ReadStartElement("type");
            string typeName  = reader.ReadString() ;
            reader.ReadEndElement();
            // When the name is mapped, the mapped type is returned, and elementName is the last
            // dot segment before the first comma (for example "A.B.Widget, Lib" gives "Widget").
            // Otherwise, the name is resolved with Type.GetType, which throws when it fails.
            bool spoof = TypeSpooferForArrayList.TryGetSpoofType(typeName, out Type type, out string? elementName);

            // The XDocument value is Base64 text, as written by WriteXml; it is decoded back to a
            // string and parsed.
            if (type == typeof(System.Xml.Linq.XDocument))
            {
                reader.ReadStartElement("value");
                string XDocumentString = StringHelper.ConvertFromBase64String(reader.ReadString());
                EnclosedObject = System.Xml.Linq.XDocument.Load(new StringReader(XDocumentString));
                reader.ReadEndElement();
            }
            else if (type != typeof(object))
            {
                // For a mapped type, the root name is overridden with elementName, so the stored
                // element named after the original type is read into the mapped type.
                XmlSerializer serializer = spoof ? new XmlSerializer(type, new XmlRootAttribute(elementName)) : new XmlSerializer(type);
                reader.ReadStartElement("value");
                EnclosedObject = serializer.Deserialize(reader);
                reader.ReadEndElement();
            }
            else
            {
                // Type object marks a null EnclosedObject, written as an empty value element; Read
                // steps over it, and EnclosedObject keeps its current value.
                reader.Read();
            }

            
        }
        // Closes the wrapper and moves to the next content, so an enclosing reader such as a
        // dictionary loop sees its next node.
        reader.ReadEndElement();
        reader.MoveToContent();
    }


    /// <summary>
    /// Выполняет сериализацию
    /// </summary>
    /// <param name="writer">Писатель данных</param>
    public void WriteXml(XmlWriter writer)
    {
        writer.WriteStartElement("type");
        // A null object is recorded as type object, which is how ReadXml recognises that nothing
        // was stored.
        Type targetType = EnclosedObject == null ? typeof(object) : EnclosedObject.GetType();
        writer.WriteValue(targetType.GetFuzzyQualifiedName());
        writer.WriteEndElement();
        writer.WriteStartElement("value");
        if (EnclosedObject != null)
        {
            if (targetType == typeof(System.Xml.Linq.XDocument))
            {
                // The document is saved to a string and Base64-encoded so that its markup,
                // including any XML declaration, is stored as text inside value rather than as
                // nested elements.
                using (StringWriter stringWriter = new StringWriter())
                {
                    ((System.Xml.Linq.XDocument)EnclosedObject).Save(stringWriter);
                    writer.WriteString(StringHelper.ConvertToBase64String(stringWriter.ToString()));
                }
            }
            else
            {
                // Other types are written with their own root element inside value, which the
                // reader's XmlSerializer for the same type expects.
                var serializer = XmlStreamSerializer.GetSerializer(targetType);
                serializer.Serialize(writer, EnclosedObject);
            }
        }
        // The value element is always closed, so a null object leaves an empty value element.
        writer.WriteEndElement();
    }
}
#endregion
