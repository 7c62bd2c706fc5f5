using System.IO;

namespace Allabex.Core.Streaming
{
    public static class StreamExtensions
    {
        /// <summary>
        /// The rest of the stream, read to its end.
        /// </summary>
        public static byte[] ReadFully(this Stream stream)
        {
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
