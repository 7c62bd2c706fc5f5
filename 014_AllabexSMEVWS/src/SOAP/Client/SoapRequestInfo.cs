/*
 * Records one SOAP exchange: the WSDL address, SOAP version, operation, request and response bytes
 * with their times and encodings, and any exception. Setters are internal, so only code in this
 * assembly fills it.
 */
using Allabex.Core.Serialization.Json;
using Allabex.SMEV.Utils.Extensions;
using System;
using System.Collections.Generic;
using System.Text;

namespace Allabex.SMEV.WS.SOAP.Client
{
    [Serializable, JsonSerializable]
    public class SoapRequestInfo
    {
        private Encoding _requestEncoding;

        public string WSDLUri { get; internal set; }
        public SoapVersion SoapVersion { get; internal set; }
        public string OperationName { get; internal set; }

        public DateTime RequestDate { get; internal set; }
        public byte[] Request { get; internal set; }
        /// <summary>
        /// Returns null when no bytes are stored. Otherwise the text is decoded on every read, so
        /// changing RequestEncoding changes the result.
        /// </summary>
        public string RequestString => Request == null ? null : RequestEncoding.GetString(Request);
        /// <summary>
        /// The first read stores UTF-8 into the field when none was set, and assigning null later
        /// makes the next read fall back to UTF-8 again.
        /// </summary>
        public Encoding RequestEncoding { get => _requestEncoding ?? (_requestEncoding = EncodingExtension.UTF8); internal set => _requestEncoding = value; }
        public bool Mtom { get; internal set; }
        public string MtomContentType { get; internal set; }
        public Dictionary<string, string> HttpHeaders { get; internal set; }

        public DateTime ResponseDate { get; internal set; }
        public byte[] Response { get; internal set; }
        public string ResponseString => Response == null ? null : ResponseEncoding.GetString(Response);
        private Encoding _responseEncoding;
        /// <summary>
        /// Works like RequestEncoding, with its own field, so the request and response can be
        /// decoded differently.
        /// </summary>
        public Encoding ResponseEncoding { get => _responseEncoding ?? (_responseEncoding = EncodingExtension.UTF8); internal set => _responseEncoding = value; }


        /// <summary>
        /// Произошедшие ошибки при обработке запроса
        /// </summary>
        public Exception Exception { get; internal set; }
    }
}
