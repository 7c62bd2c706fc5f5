using System;
using System.Text;

namespace Allabex.SMU.WS.SOAP
{
    /// <summary>
    /// One SOAP exchange as sent and received, handed to the caller's callback after the exchange:
    /// the request and response bytes with their encodings, and the error when the exchange failed.
    /// </summary>
    public class SoapRequestInfo
    {
        /// <summary>
        /// Whether the messages were MTOM packages (binary); the SOAP helper sends plain XML text.
        /// </summary>
        public bool MTOM { get; internal set; }

        public byte[] Request { get; internal set; }

        public Encoding RequestEncoding { get; internal set; } = new UTF8Encoding(false);

        public string RequestString => Request == null ? null : RequestEncoding.GetString(Request);

        public byte[] Response { get; internal set; }

        public Encoding ResponseEncoding { get; internal set; } = new UTF8Encoding(false);

        public string ResponseString => Response == null ? null : ResponseEncoding.GetString(Response);

        public Exception Exception { get; internal set; }
    }
}
