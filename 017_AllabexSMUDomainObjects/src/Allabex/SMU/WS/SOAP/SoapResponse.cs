using System;

namespace Allabex.SMU.WS.SOAP
{
    /// <summary>
    /// The answer of a web service to a SOAP request: the response envelope as text (a SOAP fault too).
    /// </summary>
    [Serializable]
    public class SoapResponse
    {
        public string Response { get; set; }
    }
}
