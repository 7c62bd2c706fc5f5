using Allabex.Core.Serialization.Json;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.WS.Serialization;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;

namespace Allabex.SMEV.WS.SOAP.Client
{
    [Serializable, JsonSerializable]
    public class SoapRequest
    {
        public SoapVersion? SoapVersion { get; set; }
        public string OperationName { get; set; }

        /// <summary>
        /// <para>soap envelope</para>
        /// <para>используй чтобы установить сырую (массив байт) просьбу от которой были получены прочие поля например по ней было сформирован метод операции</para>
        /// </summary>
        public byte[] SoapEnvelope { get; set; }

        /// <summary>
        /// Not serialized to JSON because it is derived from SoapEnvelope and Encoding, which are.
        /// </summary>
        [JsonIgnore]
        public string SoapEnvelopeString { get => GetEnvelope(); set => SetEnvelope(value); }
        /// <summary>
        /// An empty or null string is rejected; a null Encoding falls back to UTF-8 before the
        /// string is encoded to bytes.
        /// </summary>
        public void SetEnvelope(string soapEnvelope)
        {
            if (string.IsNullOrEmpty(soapEnvelope))
                throw new ArgumentNullException(nameof(soapEnvelope));

            if (Encoding == null)
                Encoding = EncodingExtension.UTF8;

            SoapEnvelope = Encoding.GetBytes(soapEnvelope);
        }

        /// <summary>
        /// Also resets a null Encoding to UTF-8, so a read can change the object; returns null when
        /// no envelope bytes are set.
        /// </summary>
        public string GetEnvelope()
        {
            if (Encoding == null)
                Encoding = EncodingExtension.UTF8;

            return SoapEnvelope == null ? null : Encoding.GetString(SoapEnvelope);
        }

        /// <summary>
        /// true - MTOM или false - simple SOAP web service
        /// </summary>
        public bool Mtom { get; set; }
        public string MtomContentType { get; set; }

        public Dictionary<string, string> HttpHeaders { get; set; }

        /// <summary>
        /// Encoding is not plain JSON data, so a custom converter handles it; the default is UTF-8.
        /// </summary>
        [JsonConverter(typeof(JsonEncodingConverter))]
        public Encoding Encoding { get; set; } = EncodingExtension.UTF8;
    }
}
