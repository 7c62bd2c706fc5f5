/*
 * Sends SOAP envelopes by HTTP POST through the WebClientEx held by the SoapClient base, and turns
 * each outcome, success or failure, into a SendResult. The overriding SendAsync copies the
 * encoding, the per-request headers and the content type onto the client. It then calls the
 * private SendAsync and afterwards removes the headers it added, so they do not carry over to the
 * next call on the same instance. The private SendAsync records timestamps and, on failure, looks
 * for a WebException in the exception chain to recover the error body, status and content type.
 * Some transport failures are retried, and the client is built in CreateClient and disposed during
 * cleanup.
 */
using System.Net;

using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Web;

namespace Allabex.SMEV.WS.SOAP.Client;

/// <summary>
/// Клиент для вызова SOAP-сервиса
/// </summary>
public class
    SoapWebClient : SoapWebClient<SoapWebClientDeps, SoapRequest, SoapResponse, SoapRequestInfo>
{
    public SoapWebClient(SoapWebClientDeps deps) : base(deps)
    {
    }
}

public record SoapWebClientDeps : SoapClientDeps
{
}

public class
    SoapWebClient<TSoapClientDeps, TSoapRequest, TSoapResponse, TSoapRequestInfo> :
    SoapClient<WebClientEx, TSoapClientDeps, TSoapRequest, TSoapResponse, TSoapRequestInfo>
    where TSoapClientDeps : SoapWebClientDeps
    where TSoapRequest : SoapRequest, new()
    where TSoapResponse : SoapResponse, new()
    where TSoapRequestInfo : SoapRequestInfo, new()
{
    public SoapWebClient(TSoapClientDeps deps) : base(deps)
    {
    }

    /// <inheritdoc />
    protected override async Task<string> GetWsdlAsync(string uri,
        CancellationToken ct = default)
    {
        return await Client.DownloadStringTaskAsync(uri).ConfigureAwait(false);
    }

    /// <inheritdoc />
    protected override async Task<SendResult> SendAsync(
        string serviceLocation, SoapHeaders soapHeaders, byte[] soapEnvelope,
        CancellationToken ct = default)
    {
        try
        {
            // The client's encoding is set before the upload, and on success it is copied into the
            // result's Encoding.
            Client.Encoding = soapHeaders.Encoding;
            foreach (var header in soapHeaders.Headers)
            {
                Client.Headers.Add(header.Key, header.Value);
            }

            // Set replaces any earlier Content-Type instead of adding a second value. The finally
            // block does not remove it, so it stays on the client until the next call overwrites
            // it.
            Client.Headers.Set(HttpRequestHeader.ContentType,
                soapHeaders.ContentType.ToString());

            return await SendAsync(serviceLocation, soapEnvelope).ConfigureAwait(false);
        }
        finally
        {
            // Headers are removed by key. A header that was already on the client under the same
            // key is removed as well, not only the value added above.
            foreach (var header in soapHeaders.Headers)
            {
                Client.Headers.Remove(header.Key);
            }
        }
    }

    /// <summary>
    /// Транспортный метод отсылки данных по HTTP POST запросу
    /// </summary>
    private async Task<SendResult> SendAsync(string serviceLocation,
        byte[] soapEnvelope)
    {
        // RequestDate is taken before the first attempt, so the interval up to ResponseDate
        // includes any retries.
        var result = new SendResult
        {
            RequestDate = DateTime.Now
        };
        try
        {
            var response =
                await UploadDataRetryableAsync(serviceLocation, soapEnvelope)
                    .ConfigureAwait(false);

            result.ResponseDate = DateTime.Now;
            // The status is copied into a new HttpStatus instance instead of keeping a reference
            // to Client.HttpStatus.
            result.HttpStatus = new()
            {
                Code = Client.HttpStatus.Code,
                Description = Client.HttpStatus.Description
            };
            result.RawContent = response;
            result.Encoding = Client.Encoding;
            result.ContentType = Client.ResponseContentType;
        }
        catch (Exception e)
        {
            // Failures do not propagate from this method. The exception, already wrapped by
            // UploadDataRetryableAsync, is reduced to the WebException it carries. If there is
            // none, HttpStatus, RawContent and ContentType stay null, and Encoding is not assigned
            // on this path.
            result.ResponseDate = DateTime.Now;
            var webException = GetWebException(e);
            ProcessingWebException(webException, out var response, out var httpStatus,
                out var responseContentType);
            result.HttpStatus = httpStatus;
            result.RawContent = response;
            result.ContentType = responseContentType;
        }

        return result;
    }

    private static void ProcessingWebException(WebException webException,
        out byte[] responseData, out HttpStatus httpStatus, out string responseContentType)
    {
        // A WebException can have no Response, for example after a connect failure, and then the
        // body is null.
        responseData = webException == null
            ? null
            : GetResponseContent(webException.Response);

        httpStatus = null;
        // Only an HttpWebResponse supplies a status code; any other response type leaves
        // httpStatus null.
        if (webException?.Response is HttpWebResponse httpWebResponse)
        {
            httpStatus = new()
            {
                Code = httpWebResponse.StatusCode,
                Description = httpWebResponse.StatusDescription
            };
        }

        responseContentType = webException?.Response?.ContentType;
    }

    private static byte[] GetResponseContent(WebResponse response)
    {
        // A using declaration accepts a null stream, so a missing response or stream falls through
        // to the null return.
        using var stream = response?.GetResponseStream();
        if (stream == null)
            return null;

        using var ms = new MemoryStream();
        stream.CopyTo(ms);
        return ms.ToArray();
    }

    private static WebException GetWebException(Exception exception)
    {
        // Walks the InnerException chain and returns the first WebException. For a
        // SoapClientException wrapping a WebException, it is found on the second pass; if the
        // chain ends first, the result is null.
        while (true)
        {
            if (exception is WebException webException)
                return webException;

            if (exception.InnerException == null)
                return null;

            exception = exception.InnerException;
        }
    }

    private async Task<byte[]> UploadDataRetryableAsync(string serviceLocation,
        byte[] soapEnvelope)
    {
        // Only exceptions accepted by IsRetryable lead to another attempt; the second argument is
        // interpreted by Retry.
        var retry = new Retry(IsRetryable, 5);

        try
        {
            var response = await retry.ExecuteAsync(async () =>
                await Client
                    .UploadDataTaskAsync(serviceLocation, "POST",
                        soapEnvelope).ConfigureAwait(false)).ConfigureAwait(false);
            return response;
        }
        catch (Exception e)
        {
            // The final failure is wrapped together with the service address, and the caller
            // unwraps it with GetWebException.
            throw new SoapClientException(
                $"Ошибка при обращении к сервису по адресу \"{serviceLocation}\"", e)
            {
                WebServiceUri = serviceLocation
            };
        }
    }

    private static bool IsRetryable(Exception ex)
    {
        // Receive, connect and keep-alive failures are retried. Other statuses, such as timeouts
        // or HTTP protocol errors, and any non-web exception fail immediately.
        if (ex is WebException webException)
        {
           return webException.Status == WebExceptionStatus.ReceiveFailure
                   || webException.Status == WebExceptionStatus.ConnectFailure
                   || webException.Status == WebExceptionStatus.KeepAliveFailure;
        }

        return false;
    }

    protected override WebClientEx CreateClient()
    {
        var webClient = new WebClientEx()
        {
            AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
            UserAgent = "SoapClient/0.1"
        };

        // Proxy settings on the web service take precedence, and the provider's default is used
        // only when they are null.
        var proxySettings = WebService.ProxySettings ?? SmevProxySettingsProvider.GetDefaultProxy();
        proxySettings.ConfigureClientProxy(webClient);

        return webClient;
    }

    private void DisposeClient()
    {
        // The null check, together with clearing Client, makes a repeated cleanup do nothing.
        if (Client == null) return;

        Client.Dispose();
        Client = null;
    }

    protected override void CleanUpManagedResources()
    {
        try
        {
            DisposeClient();
        }
        finally
        {
            // Running in finally means base cleanup happens even if disposing the client throws.
            base.CleanUpManagedResources();
        }
    }
}
