using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.Utilities.Serialization
{
    /// <summary>
    /// Реализация потокового сериализатора, сериализующий данные в XML-формате
    /// </summary>
    public class XmlStreamSerializer : StreamSerializer
    {
        #region Const

        /// <summary>
        /// Пространство имён
        /// </summary>
        public const string NAMESPACE = "http://www.vendor.example/namespaces/core";

        /// <summary>
        /// Расширение файлов сериализации
        /// </summary>
        public const string EXTENSION = ".xml";

        #endregion

        #region Public properties

        /// <inheritdoc/>
        public override SerializationFormat Format => SerializationFormat.Xml;

        /// <inheritdoc/>
        public override string FileExtension => EXTENSION;

        #endregion

        #region Public methods

        /// <inheritdoc/>
        public override long Serialize(Stream stream, object obj)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream", "Поток не инициализирован");
            }
            // Every object is wrapped, so the XML root is always SerializableObject and
            // Deserialize must unwrap EnclosedObject. Output of XmlStreamSerializer<T> does not
            // share this shape.
            SerializableObject serializable = new SerializableObject(obj);
            XmlSerializer serializer = GetSerializer(typeof(SerializableObject));
            if (!stream.CanSeek)
            {
                using MemoryStream buffer = new MemoryStream();
                serializer.Serialize(buffer, serializable);
                buffer.WriteTo(stream);
                return buffer.Length;
            }
            serializer.Serialize(stream, serializable);
            // Position counts from the start of the stream, so it equals the bytes written only
            // when the stream started at zero. Streams that cannot seek are buffered above.
            long result = stream.Position;
            return result;
        }

        /// <inheritdoc/>
        public override object Deserialize(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream", "Поток не инициализирован");
            }
            SerializableObject serializableObject = XmlSerializationUtils.XmlDeserialize<SerializableObject>(stream);
            object result = serializableObject.EnclosedObject;
            return result;
        }

        /// <inheritdoc/>
        public override long Serialize(string path, object obj)
        {
            // File.Create truncates an existing file before anything is written.
            SerializableObject serializable = new SerializableObject(obj);
            using Stream stream = File.Create(path);
            XmlSerializer serializer = GetSerializer(typeof(SerializableObject));
            long result;
            // Encoding.UTF8 writes a byte order mark before the XML.
            using (XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8))
            {
                serializer.Serialize(writer, serializable);
                result = stream.Position;
            }
            stream.Close();
            return result;
        }

        /// <inheritdoc/>
        public override object Deserialize(string path)
        {
            SerializableObject serializableObject = XmlSerializationUtils.XmlDeserializeFromFile<SerializableObject>(path);
            object result = serializableObject.EnclosedObject;
            return result;
        }

        /// <summary>
        /// Возвращает серилизатор для указанного типа данных
        /// </summary>
        /// <param name="type">Тип данных, для которого требуется получить серилизатор</param>
        public static XmlSerializer GetSerializer(Type type)
        {
            // A new instance is made on every call. The XmlSerializer(Type) constructor reuses
            // generated code for a type it has already seen.
            return new XmlSerializer(type);
        }

        #endregion
    }
}
