/*
 * Defines a format tag and two serializer contracts, one untyped and one generic, each writing an
 * object to a stream or path and reading it back.
 */
using System;
using System.IO;

namespace Allabex.Utilities.Serialization
{
    [Serializable]
    public enum SerializationFormat
    {
        /// <summary>
        /// Unknown is pinned to 0, so an unset value reads as Unknown.
        /// </summary>
        Unknown = 0, Xml, Binary, DataSet, DataTable, Type
    }

    public interface IStreamSerializer
    {
        public SerializationFormat Format { get; }
        public string FileExtension { get; }

        public long Serialize(Stream stream, object obj);
        public long Serialize(string path, object obj);
        public object Deserialize(Stream stream);
        public object Deserialize(string path);
    }
    /// <summary>
    /// Serialize demands a non-null T, yet Deserialize returns T?, allowing null.
    /// </summary>
    public interface IStreamSerializer<T> where T : notnull
    {
        public SerializationFormat Format { get; }
        public string FileExtension { get; }

        public long Serialize(Stream stream, T obj);
        public long Serialize(string path, T obj);
        public T? Deserialize(Stream stream);
        public T? Deserialize(string path);
    }
}
