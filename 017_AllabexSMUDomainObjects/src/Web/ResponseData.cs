/*
 * Payload holder in which Type tells whether String or Data carries the response.
 */
using System;

namespace Allabex.SMU.DomainObjects.Web
{
    [Serializable]
    public class ResponseData
    {
        public ResponseType Type { get; set; }

        public string String { get; set; }

        public byte[] Data { get; set; }
    }
}
