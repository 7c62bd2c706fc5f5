/*
 * Gzip helpers for strings, byte arrays and memory streams. Packing writes through a GZipStream
 * into a MemoryStream and returns it rewound. Unpacking reads a gzip stream into a new
 * MemoryStream. The string overloads default to UTF-8 on both sides, so packing and unpacking with
 * defaults round-trips the text.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;

namespace Allabex.SMU.Utils.Extensions
{
    public static class CompressionExtensions
    {
        public static async Task<Byte[]> PackToArrayAsync(this string @string, System.Text.Encoding encoding = null)
        {
            if (encoding == null)
            {
                encoding = System.Text.Encoding.UTF8;
            }
            return await PackToArrayAsync(encoding.GetBytes(@string));
        }

        public static async Task<Byte[]> PackToArrayAsync(this byte[] bytes)
        {
            using (var archiveStream = await bytes.PackToMemoryStreamAsync())
            {
                return archiveStream.ToArray();
            }
        }

        public static async Task<MemoryStream> PackToMemoryStreamAsync(this byte[] bytes)
        {
            var zipMemoryStream = new MemoryStream();
            // leaveOpen keeps the MemoryStream usable after Close, which writes the gzip footer.
            // The caller owns the returned stream and disposes it.
            using (var gZipStream = new GZipStream(zipMemoryStream, CompressionMode.Compress, true))
            {
                await gZipStream.WriteAsync(bytes, 0, bytes.Length);
                await gZipStream.FlushAsync();
                gZipStream.Close();

                zipMemoryStream.Position = 0;
                return zipMemoryStream;
            }
        }

        public static async Task<String> UnpackToStringAsync(this byte[] bytes, System.Text.Encoding encoding = null)
        {
            if(encoding == null)
            {
                encoding = System.Text.Encoding.UTF8;
            }

            return encoding.GetString(await UnpackToArrayAsync(bytes));
        }

        public static async Task<byte[]> UnpackToArrayAsync(this byte[] bytes)
        {
            using (var decompressed = await bytes.UnpackToMemoryStreamAsync())
            {
                return decompressed.ToArray();
            }
        }

        public static async Task<MemoryStream> UnpackToMemoryStreamAsync(this byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
            {
                return await stream.UnpackToMemoryStreamAsync();
            }
        }

        public static async Task<MemoryStream> UnpackToMemoryStreamAsync(this MemoryStream zipMemoryStream)
        {
            // Rewinding lets a stream that was just written be decompressed from its first byte.
            zipMemoryStream.Position = 0;

            // The GZipStream does not leave its source open, so the input MemoryStream is closed
            // once decompression ends.
            using (var zipStream = new GZipStream(zipMemoryStream, CompressionMode.Decompress))
            {
                var decompressed = new MemoryStream();
                await zipStream.CopyToAsync(decompressed);
                zipStream.Close();

                // Returned positioned after the last decompressed byte. ToArray still yields every
                // byte, but a reader must rewind first.
                return decompressed;
            }
        }
    }
}
