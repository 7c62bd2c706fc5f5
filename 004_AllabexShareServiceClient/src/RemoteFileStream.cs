/*
 * Wraps one open HTTP transfer as a forward-only Stream for reading or writing a single remote
 * file. The constructor opens the transfer at once through BeginRequest (File/OpenRead or
 * File/OpenWrite) and keeps the client and inner stream until Dispose releases both. Reads and
 * writes pass through to the inner stream while _position counts the bytes moved. Seek and the
 * Position setter throw.
 */
using System;
using System.Collections.Specialized;
using System.IO;

namespace Allabex.ShareService.Client
{
    public enum RemoteFileStreamMode
    {
        READ,
        WRITE
    }

    public class RemoteFileStream : Stream
    {
        private IShareServiceClient _shareClient;
        /// <summary>
        /// Owned by this stream and disposed in Dispose.
        /// </summary>
        private HttpClient _client;
        
        private Stream _stream;
        /// <summary>
        /// Bytes read or written so far. It is never reset, so Position is a running count.
        /// </summary>
        private Int64 _position;
        /// <summary>
        /// -1 means the length is unknown. In read mode that is a missing or unparsable
        /// Content-Length; in write mode it lasts until SetLength is called.
        /// </summary>
        private Int64 _length = -1;

        internal RemoteFileStream(IShareServiceClient shareClient, string path, RemoteFileStreamMode mode)
            : base()
        {
            _shareClient = shareClient;

            FullName = path;
            Mode = mode;

            var queryParams = new NameValueCollection();
            queryParams.Add("path", path);

            if (Mode == RemoteFileStreamMode.READ)
            {
                _client = _shareClient.BeginRequest("File", "OpenRead", queryParams, out var address);
                try
                {
                    // If this throws, the constructor never completes and Dispose will never run,
                    // so the client is released here.
                    _stream = _client.OpenRead(address);
                }
                catch
                {
                    _client.Dispose();
                    throw;
                }

                // On a parse failure TryParse sets _length to 0, so it is reset to -1.
                if (!Int64.TryParse(_client.ResponseHeaders["Content-Length"], out _length))
                    _length = -1;
                ContentType = _client.ResponseHeaders["Content-Type"];
            }
            else
            {
                // Write mode reads no Content-Length, so _length stays -1 until SetLength.
                _client = _shareClient.BeginRequest("File", "OpenWrite", queryParams, out var address);
                _stream = _client.OpenWrite(address);
            }
        }

        public RemoteFileStreamMode Mode { get; private set; }

        public string FullName { get; private set; }

        public string ContentType
        {
            get
            {
                return Headers["Content-Type"];
            }
            set
            {
                Headers["Content-Type"] = value;
            }
        }

        /// <summary>
        /// Read mode gives the response headers of the client, and write mode gives its request
        /// headers.
        /// </summary>
        public System.Net.WebHeaderCollection Headers
        {
            get
            {
                if (this.Mode == RemoteFileStreamMode.READ)
                    return _client.ResponseHeaders;
                else
                    return _client.Headers;
            }
        }

        public override bool CanRead => Mode == RemoteFileStreamMode.READ;

        public override bool CanSeek => false;

        public override bool CanWrite => Mode == RemoteFileStreamMode.WRITE;

        /// <summary>
        /// Can be -1, so callers must check it before treating it as a size.
        /// </summary>
        public override long Length => _length;

        public override long Position { get => _position; set => throw new NotImplementedException(); }

        public override void Flush()
        {
            if (this.Mode == RemoteFileStreamMode.WRITE)
                _stream.Flush();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Read may return fewer bytes than count. Only the bytes actually read are added, so a
            // 0 at end of stream leaves _position unchanged.
            var result = _stream.Read(buffer, offset, count);
            _position += result;

            return result;
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotImplementedException();
        }

        public override void SetLength(long value)
        {
            if (this.Mode == RemoteFileStreamMode.WRITE)
            {
                // Nothing is truncated or extended: the value is recorded and announced as the
                // request's Content-Length, so SetLength(2048) sets the header to "2048".
                _length = value;
                this.Headers["Content-Length"] = _length.ToString();
            }
            else
            {
                throw new NotImplementedException("READ");
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (this.Mode == RemoteFileStreamMode.WRITE)
            {
                _stream.Write(buffer, offset, count);
                // count is added in full because Stream.Write either writes all the requested
                // bytes or throws.
                _position += count;
            }
            else
            {
                throw new NotImplementedException("READ");
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the inner stream before the client that produced it, then drops the
            // reference to the owning facade.
            base.Dispose(disposing);
            _stream.Dispose();
            _client.Dispose();
            _shareClient = null;
        }
    }
}
