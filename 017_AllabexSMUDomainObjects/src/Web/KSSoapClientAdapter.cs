/*
 * Sends a SOAP request to a service address through the proxy from WebProxyProvider. Each call
 * builds a new SoapClient, runs GetWebServiceInfo on it, then issues the request and returns the
 * SoapResponse.
 */
using Allabex.Core.Data;
using Allabex.Core.Services;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.WS;
using Allabex.SMU.WS.SOAP;
using System.Net;
using System.Threading;
namespace Allabex.SMU.DomainObjects.Web
{
    public class KSSoapClientAdapter
    {
        public ObjectResult<SoapResponse> Request(CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            // Arguments are positional: index 0 must be the address string and index 1 the
            // SoapRequest, or the casts throw.
            var serviceAddress = (string)arguments[0];
            var soapRequest = (SoapRequest)arguments[1];

            return Request(serviceAddress, soapRequest);
        }

        private static SoapResponse Request(string serviceAddress, SoapRequest soapRequest)
        {
            var soapClient = GetSoapClient(serviceAddress);

            return soapClient.Request(soapRequest);
        }

        private static SoapClient GetSoapClient(string serviceAddress)
        {
            IWebProxy proxy = GetProxy();

            var soapClient = new SoapClient(new WebServiceUri(serviceAddress) { Proxy = proxy });
            // Runs on every request, because a new client is built each time and none is reused.
            soapClient.GetWebServiceInfo();

            return soapClient;
        }

        private static IWebProxy GetProxy()
        {
            return WebProxyProvider.DefineProxy();
        }
    }
}
