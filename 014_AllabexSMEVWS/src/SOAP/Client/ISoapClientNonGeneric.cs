namespace Allabex.SMEV.WS.SOAP.Client
{
    /// <summary>
    /// A SOAP client with the plain request, response and request info.
    /// </summary>
    public interface ISoapClient : ISoapClient<SoapRequest, SoapResponse, SoapRequestInfo>
    {
    }
}
