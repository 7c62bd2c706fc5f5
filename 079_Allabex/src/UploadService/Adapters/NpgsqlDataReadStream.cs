/*
 * Exposes one column of the current PostgreSQL row as a forward-only readable stream and keeps the
 * connection, command and reader alive for as long as it is read.
 */
using System;
using System.IO;
using Npgsql;

namespace Allabex.UploadService.Adapters
{
    /// <summary>
    /// Read-only stream over the content column of one PostgreSQL row; disposing it closes the
    /// reader, the command and the connection it owns.
    /// </summary>
    public sealed class NpgsqlDataReadStream : Stream
    {
        /// <summary>
        /// 81920 bytes, the same default buffer size that Stream.CopyTo uses.
        /// </summary>
        public const int DefaultBufferSize = 81920;

        private readonly NpgsqlConnection connection;
        private readonly NpgsqlCommand command;
        private readonly NpgsqlDataReader reader;
        private readonly Stream content;

        public NpgsqlDataReadStream(NpgsqlConnection connection, NpgsqlCommand command, NpgsqlDataReader reader, int ordinal)
        {
            this.connection = connection;
            this.command = command;
            this.reader = reader;
            // The reader must already be on the row, because the column stream is taken here at
            // construction.
            content = reader.GetStream(ordinal);
        }

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        /// <summary>
        /// Length and Position throw because the column is read forward only and its size is never
        /// asked for.
        /// </summary>
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public override int Read(byte[] buffer, int offset, int count) => content.Read(buffer, offset, count);

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposed from the inner object outward: column stream, reader, command, then
                // connection.
                content.Dispose();
                reader.Dispose();
                command.Dispose();
                connection.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
