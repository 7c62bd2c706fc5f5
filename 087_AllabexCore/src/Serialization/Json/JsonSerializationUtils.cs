using System.IO;
using System.IO.Compression;
using System.Text;
using Newtonsoft.Json;

namespace Allabex.Core.Serialization.Json
{
    /// <summary>
    /// JSON text of objects.
    /// </summary>
    public static class JsonSerializationUtils
    {
        /// <summary>
        /// The object as JSON text.
        /// </summary>
        public static string JsonSerialize(this object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// The object as JSON written by the serializer, compressed as given, in a stream positioned at its start.
        /// </summary>
        public static Stream SerializeToStream(this object value, TrafficCompression compression, JsonSerializer serializer)
        {
            var result = new MemoryStream();
            var gzip = compression == TrafficCompression.GZip;
            using (var writer = new StreamWriter(gzip ? new GZipStream(result, CompressionLevel.Optimal, true) : result, new UTF8Encoding(false), 1024, !gzip))
                serializer.Serialize(writer, value);
            result.Position = 0;
            return result;
        }

        /// <summary>
        /// The object read by the serializer from JSON bytes compressed as given.
        /// </summary>
        public static T DeserializeFromArray<T>(this byte[] data, TrafficCompression compression, JsonSerializer serializer) where T : class
        {
            using (var source = new MemoryStream(data))
            using (var stream = compression == TrafficCompression.GZip ? new GZipStream(source, CompressionMode.Decompress) : (Stream)source)
            using (var reader = new JsonTextReader(new StreamReader(stream, Encoding.UTF8)))
                return serializer.Deserialize<T>(reader);
        }
    }
}
