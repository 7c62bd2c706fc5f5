namespace Allabex.SMEV.XML.WS.SOAP.XML.Soap
{
    /// <summary>
    /// A SOAP envelope of either version, as the envelope classes of Soap_v1_1 and Soap_v1_2 show it.
    /// </summary>
    public interface SoapEnvelope
    {
        SoapBody Body { get; }
    }
}
