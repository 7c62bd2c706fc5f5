/*
 * Wraps another stream as a read-only stream with a name attached, passing reads, seeks and
 * position changes straight through to the wrapped stream. The file path constructor opens the
 * file for reading and takes its file name as the name. Writing throws NotSupportedException, and
 * disposing the wrapper disposes the wrapped stream once.
 */
using System;
using System.IO;

namespace Allabex.UpdateService.Adapters
{
    public class ImageStream : Stream
    {
        private Stream imageStream;
        private long? length;
        public string Name { get; private set; }

        public ImageStream(string filePath) : this(Path.GetFileName(filePath), File.OpenRead(filePath))
        {
        }

        private bool disposed = false;

        public ImageStream(string name, Stream imageStream)
        {
            if (imageStream is null) throw new ArgumentNullException(nameof(imageStream));

            Name = name;
            this.imageStream = imageStream;
        }

        public override bool CanRead => true;
        public override bool CanSeek => imageStream.CanSeek;
        public override bool CanWrite => false;
        public override long Length => length is null ? imageStream.Length : length.Value;

        public override long Position { get => imageStream.Position; set => imageStream.Position = value; }
        public override bool CanTimeout => imageStream.CanTimeout;

        public override void Flush() { }
        public override int Read(byte[] buffer, int offset, int count) => imageStream.Read(buffer, offset, count);
        public override long Seek(long offset, SeekOrigin origin) => imageStream.Seek(offset, origin);
        /// <summary>
        /// Only stores a length that Length then reports; the wrapped stream is untouched, so after
        /// SetLength(10) on a 100-byte stream, Length is 10 but reads can still reach all 100
        /// bytes.
        /// </summary>
        public override void SetLength(long length) => this.length = length;
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        public static ImageStream OpenFile(string filePath) => new ImageStream(filePath);

        protected override void Dispose(bool disposing)
        {
            if (disposed) return;

            base.Dispose(disposing);
            imageStream.Dispose();
            disposed = true;
        }
    }
}
