/*
 * Two abstract bases, one untyped and one generic over T, let a subclass supply only the format,
 * the extension and the stream-level Serialize and Deserialize. The virtual path overloads open a
 * file, hand its stream to those abstract methods and return their result. Writing uses
 * FileMode.Create, so an existing file is truncated, while reading uses FileMode.Open, so a
 * missing file throws.
 */
using System.IO;

namespace Allabex.Utilities.Serialization
{
    /// <summary>
    /// A base class for stream serializers
    /// </summary>
    public abstract class StreamSerializer : IStreamSerializer
    {
        /// <inheritdoc/>
        public abstract SerializationFormat Format { get; }

        /// <inheritdoc/>
        public abstract string FileExtension { get; }

        /// <inheritdoc/>
        public abstract long Serialize(Stream stream, object obj);

        /// <inheritdoc/>
        public abstract object Deserialize(Stream stream);

        /// <inheritdoc/>
        public virtual long Serialize(string path, object obj)
        {
            using FileStream stream = File.Open(path, FileMode.Create, FileAccess.Write);
            // The returned count is whatever the subclass's stream overload reports; this method
            // adds nothing to it.
            long result = Serialize(stream, obj);
            stream.Close();
            return result;
        }

        /// <inheritdoc/>
        public virtual object Deserialize(string path)
        {
            using FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read);
            // If the subclass's stream overload throws, the using declaration still disposes the
            // file.
            object result = Deserialize(stream);
            stream.Close();
            return result;
        }
    }

    /// <summary>
    /// A base class for stream serializers
    /// </summary>
    public abstract class StreamSerializer<T> : IStreamSerializer<T>
    {
        /// <inheritdoc/>
        public abstract SerializationFormat Format { get; }

        /// <inheritdoc/>
        public abstract string FileExtension { get; }

        /// <inheritdoc/>
        public abstract long Serialize(Stream stream, T obj);

        /// <inheritdoc/>
        public abstract T Deserialize(Stream stream);

        /// <inheritdoc/>
        public virtual long Serialize(string path, T obj)
        {
            long result;
            using FileStream stream = File.Open(path, FileMode.Create, FileAccess.Write);
            result = Serialize(stream, obj);
            stream.Close();
            return result;
        }

        /// <inheritdoc/>
        public virtual T Deserialize(string path)
        {
            T result;
            using FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read);
            // This follows the untyped version, but the subclass returns T directly, so callers
            // need no cast.
            result = Deserialize(stream);
            stream.Close();
            return result;
        }
    }
}
