using System;

namespace Allabex.SMU.WS.SOAP
{
    /// <summary>
    /// A SOAP request: the operation of the web service (as its WSDL names it) and the envelope to send.
    /// </summary>
    [Serializable]
    public class SoapRequest
    {
        public string OperationName { get; set; }

        public string SoapEnvelope { get; set; }
    }
}
