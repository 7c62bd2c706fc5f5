/*
 * Reads and writes whole files asynchronously, as raw bytes or as text. Each public method
 * delegates to a private helper that opens a FileStream with FileOptions.Asynchronous and a
 * 4096-byte buffer, and disposes it before the task completes. Writers create or truncate the
 * target and lock it against all sharing. Readers only allow other readers.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.SMEV.Utils.Tools
{
    public static class FileAsync
    {
        private const int BUFFER_SIZE = 4096;

        public static async Task WriteAllBytesAsync(string filePath, byte[] bytes, CancellationToken ct)
        {
            await WriteAllBytesNet472Async(filePath, bytes, ct).ConfigureAwait(false);
        }

        public static async Task WriteAllTextAsync(string filePath, string contents, CancellationToken ct)
        {
            // With no encoding given, text is written as UTF-8 without a byte order mark.
            await WriteAllTextNet472Async(filePath, contents, UTF8NoBOM, ct).ConfigureAwait(false);
        }

        public static async Task WriteAllTextAsync(string filePath, string contents, Encoding encoding, CancellationToken ct)
        {
            await WriteAllTextNet472Async(filePath, contents, encoding, ct).ConfigureAwait(false);
        }

        public static async Task<byte[]> ReadAllBytesAsync(string filePath, CancellationToken ct)
        {
            return await ReadAllBytesNet472Async(filePath, ct).ConfigureAwait(false);
        }

        public static async Task<string> ReadAllTextAsync(string filePath, Encoding encoding, CancellationToken ct)
        {
            return await ReadAllTextNet472Async(filePath, encoding, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// A new instance on each access; the second argument makes encoding throw on invalid
        /// input, such as an unpaired surrogate, instead of substituting characters.
        /// </summary>
        private static Encoding UTF8NoBOM => new UTF8Encoding(false, true);

        private static async Task WriteAllBytesNet472Async(string filePath, byte[] bytes, CancellationToken ct)
        {
            using (var stream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None,
                       BUFFER_SIZE, FileOptions.Asynchronous))
            {
                await stream.WriteAsync(bytes, 0, bytes.Length, ct).ConfigureAwait(false);
            }
        }

        private static async Task WriteAllTextNet472Async(string filePath, string contents, Encoding encoding, CancellationToken ct)
        {
            // FileMode.Create truncates an existing file, so a failed write can leave it partly
            // written.
            using (var sourceStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None,
                       BUFFER_SIZE, FileOptions.Asynchronous))
            using (var writer = new StreamWriter(sourceStream, encoding))
            {
                await writer.WriteAsync(contents).ConfigureAwait(false);
            }
        }

        private static async Task<byte[]> ReadAllBytesNet472Async(string filePath, CancellationToken ct)
        {
            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read,
                       BUFFER_SIZE, FileOptions.Asynchronous))
            {
                // The buffer is sized from the length at open time, so an empty file returns an
                // empty array without reading.
                var buffer = new byte[stream.Length];
                var totalRead = 0;

                // ReadAsync may return fewer bytes than asked. A 10000-byte file might come back
                // as 4096, 4096 and 1808 bytes, so the loop keeps reading until the buffer is
                // full.
                while (totalRead < buffer.Length)
                {
                    var read = await stream.ReadAsync(buffer, totalRead, buffer.Length - totalRead, ct).ConfigureAwait(false);
                    // A zero-byte read before the buffer is full means the file shrank after it
                    // was opened.
                    if (read == 0)
                        throw new EndOfStreamException($"Файл '{filePath}' изменился во время чтения.");

                    totalRead += read;
                }

                return buffer;
            }
        }

        private static async Task<string> ReadAllTextNet472Async(string filePath, Encoding encoding, CancellationToken ct)
        {
            if (encoding == null)
                encoding = Encoding.UTF8;

            using (var sourceStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read,
                       BUFFER_SIZE, FileOptions.Asynchronous))
            using (var reader = new StreamReader(sourceStream, encoding, true))
            {
                return await reader.ReadToEndAsync().ConfigureAwait(false);
            }
        }
    }
}
