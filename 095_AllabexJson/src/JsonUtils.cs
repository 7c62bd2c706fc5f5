using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Allabex.Json
{
    /// <summary>
    /// Helpers for JSON passed around compressed: text as Base64 of its GZip-compressed UTF-8 bytes.
    /// </summary>
    public static class JsonUtils
    {
        /// <summary>
        /// Gives back the text of a Base64 string of GZip-compressed UTF-8 bytes; invalid Base64 or
        /// data that is not GZip raises.
        /// </summary>
        public static string DecompressString(string compressed)
        {
            using (var input = new MemoryStream(Convert.FromBase64String(compressed)))
            using (var gzip = new GZipStream(input, CompressionMode.Decompress))
            using (var reader = new StreamReader(gzip, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
