/*
 * A StreamReader over a response stream that also owns the client that opened it. Disposing the
 * reader releases the client after the stream. The reader also exposes that client's response
 * headers.
 */
using System;
using System.Net;
using System.Text;
using System.IO;

namespace Allabex.ShareService.Client
{
    public class RemoteStreamReader : StreamReader
    {
        private HttpClient _client;

        internal RemoteStreamReader(HttpClient client, Stream stream, Encoding encoding)
            : base(stream, encoding)
        {
            _client = client;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The null check and reset make a second Dispose leave the client alone.
            if(_client != null)
            {
                _client.Dispose();
                _client = null;
            }
        }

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

        public WebHeaderCollection Headers
        {
            get
            {
                return _client.ResponseHeaders;
            }
        }
    }
}
