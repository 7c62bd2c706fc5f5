/*
 * Declares a disposable asynchronous SOAP client, generic over request, response and request-info
 * types that each need a public parameterless constructor. It exposes the target service and its
 * description, plus a settable callback that receives request info.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.WS.WSDL;

namespace Allabex.SMEV.WS.SOAP.Client
{
    public delegate void SoapRequestCompletedHandler<TSoapRequestInfo>(TSoapRequestInfo requestInfo) where TSoapRequestInfo : SoapRequestInfo, new();

    public interface ISoapClient<TSoapRequest, TSoapResponse, TSoapRequestInfo> : IDisposable
        where TSoapRequest : SoapRequest, new()
        where TSoapResponse : SoapResponse, new()
        where TSoapRequestInfo : SoapRequestInfo, new()
    {
        WebServiceUri WebService { get; }

        WebServiceDescription WebServiceDescription { get; }

        Task InitWebServiceAsync(WebServiceUri uri, CancellationToken ct);

        Task<TSoapResponse> RequestAsync( TSoapRequest request, CancellationToken ct);

        SoapRequestCompletedHandler<TSoapRequestInfo> RequestCompleted { get; set; }
    }
}
