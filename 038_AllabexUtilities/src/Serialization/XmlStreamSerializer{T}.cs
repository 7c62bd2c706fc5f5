using System.IO;
using System.Xml.Serialization;

namespace Allabex.Utilities.Serialization
{
    /// <summary>
    /// Реализация потокового сериализатора, сериализующий данные в XML-формате
    /// </summary>
    public class XmlStreamSerializer<T> : StreamSerializer<T>
    {
        #region Const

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
        public override long Serialize(Stream stream, T obj)
        {
            // The serializer is built for T, not for obj's runtime type, so a derived instance not
            // declared to XmlSerializer fails to serialize.
            XmlSerializer serializer = GetSerializer();
            if (!stream.CanSeek)
            {
                using MemoryStream buffer = new MemoryStream();
                serializer.Serialize(buffer, obj);
                buffer.WriteTo(stream);
                return buffer.Length;
            }
            serializer.Serialize(stream, obj);
            // As in the non-generic serializer, this is the absolute position, not a count of the
            // bytes written by this call; streams that cannot seek are buffered above.
            long result = stream.Position;
            return result;
        }

        /// <inheritdoc/>
        public override T Deserialize(Stream stream)
        {
            T result = XmlSerializationUtils.XmlDeserialize<T>(stream);
            return result;
        }

        /// <summary>
        /// Возвращает серилизатор для типа данных сериализатора
        /// </summary>
        public static XmlSerializer GetSerializer()
        {
            System.Type type = typeof(T);
            XmlSerializer result = XmlStreamSerializer.GetSerializer(type);
            return result;
        }

        #endregion
    }
}
