/*
 * Provides the base of a SOAP client that loads a web service's WSDL and sends operation requests
 * to it. InitWebServiceAsync stores the service URI, builds the client with CreateClient and
 * parses the WSDL fetched through WebResourcesCache. RequestAsync then validates the request,
 * finds the matching WSDL operation, builds the HTTP headers and hands the raw envelope to the
 * abstract SendAsync. It turns the SendResult into a response, unpacking MTOM multipart bodies on
 * success, and reports the exchange to RequestCompleted. InitWebServiceAsync must run first,
 * because CheckRequest, GetOperationInfo and GetServiceLocation read WebService and
 * WebServiceDescription.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.WS.WSDL;
using Allabex.Utilities;
using Allabex.SMEV.Utils;
using Allabex.SMEV.Utils.Exceptions;
using Allabex.SMEV.Utils.Web;
using System.ServiceModel.Channels;

namespace Allabex.SMEV.WS.SOAP.Client;

/// <summary>
/// Abstract base for the dependency records passed to the SoapClient constructor; derived records
/// such as SoapHttpClientDeps add the actual dependencies.
/// </summary>
public abstract record SoapClientDeps
{
    protected SoapClientDeps() { }
    protected SoapClientDeps(SoapClientDeps original) { }
}

public abstract class SoapClient<TClient, TSoapClientDeps, TSoapRequest, TSoapResponse, TSoapRequestInfo> :
    DisposableObject,
    ISoapClient<TSoapRequest, TSoapResponse, TSoapRequestInfo> where TSoapRequest : SoapRequest, new() where TSoapResponse : SoapResponse, new() where TSoapRequestInfo : SoapRequestInfo, new()
{
    /// <summary>
    /// Derived classes return the WSDL text for the given URI; the protected GetWsdlAsync overload
    /// uses this as the loader it gives to WebResourcesCache.
    /// </summary>
    protected abstract Task<string> GetWsdlAsync(string uri, CancellationToken ct);

    protected SoapClient(TSoapClientDeps deps)
    {
        Deps = deps;
    }

    protected TSoapClientDeps Deps { get; }

    public WebServiceUri WebService { get; private set; }

    public WebServiceDescription WebServiceDescription { get; private set; }

    public virtual async Task InitWebServiceAsync(WebServiceUri uri, CancellationToken ct)
    {
        if (uri is null) throw new ArgumentNullException(nameof(uri));

        // Must be assigned before GetWsdlAsync, which reads WebService.Uri.AbsoluteUri as both the
        // resource key and the address passed to the loader.
        WebService = uri;

        Client = CreateClient();

        WebServiceDescription = await GetWsdlAsync(ct).ConfigureAwait(false);
    }

    protected virtual async Task<WebServiceDescription> GetWsdlAsync(CancellationToken ct)
    {
        // The lambda forwards the resource URI to the abstract GetWsdlAsync with the caller's
        // cancellation token; the absolute WSDL URI is the key.
        var wsdl = await WebResourcesCache.GetResourceAsync(async resourceUri => await GetWsdlAsync(resourceUri, ct).ConfigureAwait(false), WebService.Uri.AbsoluteUri).ConfigureAwait(false);
        var webServiceDescription = new WebServiceDescription(wsdl);
        return webServiceDescription;
    }

    /// <summary>
    /// CheckRequest validates the request and defaults its encoding; the operation is then looked
    /// up by name and, if given, by SOAP version, and the first match is sent.
    /// </summary>
    public async Task<TSoapResponse> RequestAsync(TSoapRequest request,
        CancellationToken ct)
    {
        CheckRequest(request);

        var operationInfo = GetOperationInfo(request.OperationName, request.SoapVersion);

        var response = await RequestAsync(request, operationInfo, ct).ConfigureAwait(false);

        return response;
    }

    // endpoint
    public async Task<TSoapResponse> RequestAsync(TSoapRequest request, WebServiceDescription.OperationInfo operationInfo, CancellationToken ct)
    {
        // This overload skips CheckRequest, so a missing request.Encoding is defaulted to UTF-8 here;
        // GetSoapHeaders reads its WebName for non-MTOM requests.
        if (operationInfo is null) throw new ArgumentNullException(nameof(operationInfo));

        request.Encoding ??= EncodingExtension.UTF8;

        var serviceLocation = GetServiceLocation(operationInfo);

        var soapHeaders = GetSoapHeaders(request, operationInfo);

        // The envelope goes to SendAsync as raw bytes; only the headers built from the request and
        // operation describe its format.
        var result = await SendAsync(serviceLocation, soapHeaders, request.SoapEnvelope, ct).ConfigureAwait(false);

        // The operation's SOAP version is used rather than request.SoapVersion, which may be null
        // when the lookup matched any version.
        var response = GetResponse(operationInfo.SoapVersion, result);

        // Reached only when SendAsync returns, so a call that throws raises no RequestCompleted;
        // the dates come from the transport's SendResult.
        OnRequestCompleted(request,
            operationInfo,
            response,
            result.RequestDate,
            result.ResponseDate);

        return response;
    }

    /// <summary>
    /// Implementations return a SendResult; its Exception and HttpStatus are copied onto the
    /// response by GetResponse, so a failed call can still yield a response object.
    /// </summary>
    protected abstract Task<SendResult> SendAsync(string serviceLocation,
        SoapHeaders soapHeaders,
        byte[] soapEnvelope,
        CancellationToken ct);

    protected virtual TSoapResponse GetResponse(SoapVersion soapVersion,
        SendResult result)
    {
        byte[] responseData = result.RawContent;

        // MTOM unpacking runs only for success statuses; error bodies are returned exactly as
        // received.
        if (result.HttpStatus.IsSuccessStatusCode)
        {
            if (IsMtomContent(soapVersion,
                responseData,
                result.Encoding,
                result.ContentType,
                out byte[] mtomContentData))
            {
                responseData = mtomContentData;
            }
        }

        var response = new TSoapResponse
        {
            SoapVersion = soapVersion,
            Response = responseData,
            Encoding = result.Encoding ?? EncodingExtension.UTF8,
            Exception = result.Exception,
            HttpStatus = result.HttpStatus
        };

        return response;
    }

    /// <summary>
    /// Returns null for a null or empty charset so the caller can choose a default; a non-empty
    /// name that Encoding.GetEncoding does not know makes it throw.
    /// </summary>
    protected Encoding GetEncoding(string charSet)
    {
        return string.IsNullOrEmpty(charSet) ?
            null :
            Encoding.GetEncoding(charSet);
    }

    /// <summary>
    /// Request headers are copied first, so MIME-Version and SOAPAction set below overwrite
    /// same-named entries; for a non-MTOM SOAP 1.1 request in UTF-8 the result is Content-Type
    /// "text/xml; charset=utf-8".
    /// </summary>
    protected SoapHeaders GetSoapHeaders(TSoapRequest request, WebServiceDescription.OperationInfo operationInfo)
    {
        var headers = new SoapHeaders
        {
            Encoding = request.Encoding
        };

        request.HttpHeaders?.ForEach(pair => headers.Headers[pair.Key] = pair.Value);

        if (request.Mtom)
        {
            headers.Headers["MIME-Version"] = "1.0";
            headers.ContentType = GetMtomContentType(request.MtomContentType);
        }
        else
        {
            var mediaType = operationInfo.SoapVersion.BySoapVersion(() => "text/xml", () => "application/soap+xml");
            headers.ContentType = new MediaTypeHeaderValue(mediaType)
            {
                CharSet = request.Encoding.WebName
            };
        }

        // The action is quoted in both cases: SoapAction urn:Get gives the SOAP 1.1 header
        // SOAPAction: "urn:Get", or adds action="urn:Get" to the SOAP 1.2 Content-Type.
        operationInfo.SoapVersion.BySoapVersion(() =>
        {
            // Для SOAP 1.1 в заголовке SOAPAction
            headers.Headers["SOAPAction"] = $"\"{operationInfo.SoapAction}\"";
        }, () =>
        {
            // Для SOAP 1.2 в медиа-типе (Content-Type)
            headers.ContentType.Parameters.Add("action", $"\"{operationInfo.SoapAction}\"");
        });

        return headers;
    }

    /// <summary>
    /// Splits the MTOM content type on ';' and '='; "multipart/related; type=x; boundary=abc"
    /// yields media type multipart/related with parameters type=x and boundary=abc, while a part
    /// without '=' takes its own name as value.
    /// </summary>
    private static MediaTypeHeaderValue GetMtomContentType(string mtomContentType)
    {
        var list = mtomContentType
            .Split(';').Select(param =>
            {
                var pair = param.Split('=');
                var result = new { Name = pair[0].Trim(), Value = pair.Length > 1 ? pair[1].Trim() : pair[0].Trim() };
                return result;
            })
            .ToList();

        // First throws InvalidOperationException when no part contains "multipart", so
        // MtomContentType must include the multipart media type.
        var multipart = list.First(value => value.Name.ContainsOIC("multipart"));
        var mediaType = new MediaTypeHeaderValue(multipart.Name);

        foreach (var item in list)
        {
            if (item.Name.ContainsOIC("multipart"))
                continue;

            if (item.Name.EqualsOIC("charset"))
                mediaType.CharSet = item.Value;
            else
                mediaType.Parameters.Add(item.Name, item.Value);
        }

        return mediaType;
    }

    protected string GetServiceLocation(WebServiceDescription.OperationInfo operationInfo)
    {
        //даем выбор из WSDL или из конфигурации.
        if (WebService.UseWSDLServiceLocation)
        {
            return operationInfo.ServiceLocation;
        }

        var serviceLocation = WebService.Uri.AbsoluteUri.Replace("?wsdl", string.Empty);

        return serviceLocation;
    }

    /// <summary>
    /// Throws ArgumentNullException for a missing operation name, envelope or, when Mtom is set,
    /// MTOM content type, and a plain Exception if the WSDL is not loaded; it also writes UTF-8
    /// into a null request.Encoding.
    /// </summary>
    protected virtual void CheckRequest(TSoapRequest request)
    {
        if (string.IsNullOrEmpty(request.OperationName))
            throw
                new ArgumentNullException(nameof(request.OperationName));

        if (request.SoapEnvelope is null)
            throw
                new ArgumentNullException(nameof(request.SoapEnvelope));

        if (request.Mtom)
        {
            if (string.IsNullOrEmpty(request.MtomContentType))
                throw
                    new ArgumentNullException(nameof(request.MtomContentType));
        }

        if (WebServiceDescription is null)
            throw
                new Exception("Нет описания веб сервиса.");

        if (request.Encoding is null)
        {
            request.Encoding = EncodingExtension.UTF8;
        }
    }

    /// <summary>
    /// Detection is a plain substring match on "multipart/related;", so a content type without
    /// parameters after the media type is treated as non-MTOM.
    /// </summary>
    protected static bool IsMtomContent(SoapVersion soapVersion,
        byte[] responseData,
        Encoding responseEncoding,
        string responseContentType,
        out byte[] contentData)
    {
        if (responseContentType is not null
            && responseContentType.Contains("multipart/related;"))
        {
            contentData =
                GetMtomContent(soapVersion,
                    responseData,
                    responseEncoding,
                    responseContentType);
            return true;
        }

        contentData = null;
        return false;
    }

    /// <summary>
    /// Reads the multipart body with the MTOM encoder and writes the message back through a text
    /// XML writer, so the returned bytes are the SOAP envelope as XML in the response encoding
    /// rather than the multipart body.
    /// </summary>
    protected static byte[] GetMtomContent(SoapVersion soapVersion,
        byte[] responseData,
        Encoding responseEncoding,
        string responseContentType)
    {
        using MemoryStream responseStream = new MemoryStream();
        responseStream.Write(responseData, 0, responseData.Length);
        responseStream.Position = 0;

        if (responseEncoding is null)
            responseEncoding = EncodingExtension.UTF8;

        var messageVersion = GetMessageVersion(soapVersion);

        var mtomMessageEncodingBindingElement =
            new MtomMessageEncodingBindingElement(messageVersion, responseEncoding);

        var messageEncoderFactory = mtomMessageEncodingBindingElement.CreateMessageEncoderFactory();
        var messageEncoder = messageEncoderFactory.Encoder;

        // int.MaxValue sets no practical limit on header size or buffered message size.
        using var message = messageEncoder.ReadMessage(responseStream, int.MaxValue, responseContentType);
        using var messageBuffer = message.CreateBufferedCopy(int.MaxValue);
        using var message2 = messageBuffer.CreateMessage();

        using MemoryStream memoryStream = new MemoryStream();
        using XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, responseEncoding);
        using XmlDictionaryWriter xmlDictionaryWriter =
            XmlDictionaryWriter.CreateDictionaryWriter(xmlTextWriter);

        message2.WriteMessage(xmlDictionaryWriter);
        xmlDictionaryWriter.Flush();
        xmlTextWriter.Flush();

        memoryStream.Position = 0;

        byte[] result = memoryStream.ToArray();
        return result;
    }

    /// <summary>
    /// SOAP 1.2 maps to the WS-Addressing 1.0 message version; any other SoapVersion value throws.
    /// </summary>
    private static MessageVersion GetMessageVersion(SoapVersion soapVersion)
    {
        switch (soapVersion)
        {
            case SoapVersion.V_1_1:
                return MessageVersion.Soap11;
            case SoapVersion.V_1_2:
                return MessageVersion.Soap12WSAddressing10;
            default:
                throw new UnexpectedEnumValueException<SoapVersion>(soapVersion);
        }
    }

    /// <summary>
    /// A null soapVersion matches operations of any version; the first match in list order wins,
    /// and no match throws an Exception naming the operation, version and WSDL URI.
    /// </summary>
    public WebServiceDescription.OperationInfo GetOperationInfo(string operationName, SoapVersion? soapVersion)
    {
        var operationInfoList = WebServiceDescription.GetOperationInfoList();

        var options =
            (from operation in operationInfoList
             where OperationInfoFinder(operation, operationName, soapVersion)
             select operation).ToList();

        if (options.Count == 0)
        {
            throw new Exception($"Операция \"{operationName}\" (SoapVersion: {soapVersion}) не найдена у веб-сервиса, расположенного по адресу \"{WebService.Uri.AbsoluteUri}\".");
        }

        return options[0];
    }

    private static bool OperationInfoFinder(WebServiceDescription.OperationInfo operation, string operationName, SoapVersion? soapVersion)
    {
        return
            operation.OperationName.EqualsOIC(operationName)
            && (!soapVersion.HasValue
                || operation.SoapVersion == soapVersion);
    }

    /// <summary>
    /// A single settable handler rather than an event; while it is null, OnRequestCompleted skips
    /// building the request info.
    /// </summary>
    public SoapRequestCompletedHandler<TSoapRequestInfo> RequestCompleted { get; set; }

    /// <summary>
    /// Событие будет вызываться после завершения запроса.
    /// </summary>
    protected virtual void OnRequestCompleted(TSoapRequest request,
        WebServiceDescription.OperationInfo operationInfo,
        TSoapResponse response,
        DateTime requestDate,
        DateTime responseDate)
    {
        if (RequestCompleted is null)
            return;

        // create SoapRequestInfo
        var requestInfo = GetRequestInfo(request,
            operationInfo,
            response,
            requestDate,
            responseDate);

        // handle RequestCompleted
        RequestCompleted.Invoke(requestInfo);
    }

    /// <summary>
    /// Combines the sent request, the operation and the response into one record; WSDLUri is the
    /// configured service URI even when the endpoint came from the WSDL.
    /// </summary>
    protected virtual TSoapRequestInfo GetRequestInfo(TSoapRequest request,
        WebServiceDescription.OperationInfo operationInfo,
        TSoapResponse response,
        DateTime requestDate,
        DateTime responseDate)
    {
        var requestInfo = new TSoapRequestInfo()
        {
            WSDLUri = WebService.Uri.AbsoluteUri,
            SoapVersion = operationInfo.SoapVersion,
            OperationName = operationInfo.OperationName,
            RequestDate = requestDate,
            Request = request.SoapEnvelope,
            RequestEncoding = request.Encoding,
            Mtom = request.Mtom,
            MtomContentType = request.MtomContentType,
            HttpHeaders = request.HttpHeaders,
            ResponseDate = responseDate,
            Response = response.Response,
            ResponseEncoding = response.Encoding,
            Exception = response.Exception,
        };

        return requestInfo;
    }

    /// <summary>
    /// Stays at default until InitWebServiceAsync assigns the value from CreateClient.
    /// </summary>
    protected TClient Client { get; set; } = default;

    protected abstract TClient CreateClient();

    #region Implementation of IDisposable

    /// <summary>
    /// Calls Dispose(false) from DisposableObject when the object is finalized without being
    /// disposed.
    /// </summary>
    ~SoapClient()
    {
        Dispose(false);
    }

    #endregion



    /// <summary>
    /// Filled by SendAsync; RawContent, ContentType and Encoding feed MTOM detection and the
    /// response.
    /// </summary>
    protected class SendResult
    {
        public DateTime RequestDate { get; set; }
        public DateTime ResponseDate { get; set; }
        public byte[] RawContent { get; set; }
        public string ContentType { get; set; }
        public Encoding Encoding { get; set; }
        public Exception Exception { get; set; }
        public HttpStatus HttpStatus { get; set; }
    }

    /// <summary>
    /// Built by GetSoapHeaders and passed to SendAsync; Headers holds the extra HTTP headers, and
    /// ContentType carries the charset and action parameters.
    /// </summary>
    protected class SoapHeaders
    {
        public Dictionary<string, string> Headers { get; set; } = new();
        public MediaTypeHeaderValue ContentType { get; set; }
        public Encoding Encoding { get; set; }
    }
}
