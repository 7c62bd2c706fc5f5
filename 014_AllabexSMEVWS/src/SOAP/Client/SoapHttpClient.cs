/*
 * Sends SOAP envelopes by HTTP POST and downloads WSDL text through an HttpClient taken from
 * IHttpClientFactory. The public SendAsync builds a POST from the envelope bytes and the given
 * headers. The private SendAsync times the exchange and turns either the response or any exception
 * into a SendResult. SendRetryableAsync repeats the send with a cloned message on each attempt and
 * wraps a final failure in SoapClientException. CreateClient sets the user agent and proxy, and
 * cleanup resets the proxy before the base cleanup runs.
 */
using Allabex.SMEV.Utils.Web;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.SMEV.WS.SOAP.Client
{
    /// <summary>
    /// Binds the generic client to SoapHttpClientDeps, SoapRequest, SoapResponse and
    /// SoapRequestInfo and exposes it as ISoapClient.
    /// </summary>
    public class SoapHttpClient : SoapHttpClient<SoapHttpClientDeps, SoapRequest, SoapResponse, SoapRequestInfo>, ISoapClient
    {
        public SoapHttpClient(SoapHttpClientDeps deps) : base(deps) { }
    }

    public class SoapHttpClient<TSoapClientDeps, TSoapRequest, TSoapResponse, TSoapRequestInfo>
        : SoapClient<HttpClient, TSoapClientDeps, TSoapRequest, TSoapResponse, TSoapRequestInfo>
        where TSoapClientDeps : SoapHttpClientDeps
        where TSoapRequest : SoapRequest, new()
        where TSoapResponse : SoapResponse, new()
        where TSoapRequestInfo : SoapRequestInfo, new()
    {
        public const string SOAP_HTTTP_CLIENT = "SoapClient"; //ключ в IHttpClientFactory

        public SoapHttpClient(TSoapClientDeps deps) : base(deps) { }

        /// <summary>
        /// GetStringAsync throws on a non-success status, so an error page is never returned as
        /// WSDL text.
        /// </summary>
        protected override async Task<string> GetWsdlAsync(string uri, CancellationToken ct)
        {
            var wsdl = await Client.GetStringAsync(uri, ct).ConfigureAwait(continueOnCapturedContext: false);

            return wsdl;
        }

        protected override async Task<SendResult> SendAsync(string serviceLocation, SoapHeaders soapHeaders, byte[] soapEnvelope, CancellationToken ct)
        {
            var requestMessage = new HttpRequestMessage
            {
                RequestUri = new Uri(serviceLocation),
                Method = HttpMethod.Post,
                Content = new ByteArrayContent(soapEnvelope)
            };

            try
            {
                // Headers.Add validates names, so a content header such as Content-Type placed in
                // soapHeaders.Headers throws here. That header is set from soapHeaders.ContentType
                // instead, and the finally block still disposes the message.
                foreach (var header in soapHeaders.Headers)
                {
                    requestMessage.Headers.Add(header.Key, header.Value);
                }

                requestMessage.Content.Headers.ContentType = soapHeaders.ContentType;

                // Disposing the message after this returns is harmless to retries, because
                // SendRetryableAsync copies the body before the first attempt.
                return await SendAsync(requestMessage, ct).ConfigureAwait(continueOnCapturedContext: false);
            }
            finally
            { requestMessage?.Dispose(); }
        }

        /// <summary>
        /// Never throws for a failed send: the exception, including the wrapped
        /// SoapClientException, ends up in result.Exception with ResponseDate set. Callers must
        /// check it rather than catch.
        /// </summary>
        async Task<SendResult> SendAsync(HttpRequestMessage requestMessage, CancellationToken ct)
        {
            var result = new SendResult
            {
                RequestDate = DateTime.Now,
            };

            try
            {
                using (var responseMessage = await SendRetryableAsync(requestMessage, ct).ConfigureAwait(continueOnCapturedContext: false))
                {
                    result.ResponseDate = DateTime.Now;
                    result.HttpStatus = new Utils.Web.HttpStatus
                    {
                        Code = responseMessage.StatusCode,
                        Description = responseMessage.ReasonPhrase
                    };

                    string contentType = responseMessage.Content.Headers.ContentType?.ToString();
                    string charSet = responseMessage.Content.Headers.ContentType?.CharSet;

                    result.ContentType = contentType;
                    result.Encoding = GetEncoding(charSet);

                    // The body is read on an error status too: a SOAP fault comes with HTTP 500.
                    result.RawContent = await responseMessage.Content.ReadAsByteArrayAsync(ct);
                }
            }
            catch (Exception e)
            {
                result.ResponseDate = DateTime.Now;
                result.Exception = e;
            }

            return result;
        }

        /// <summary>
        /// Wraps the call in a Retry whose predicate accepts every exception, up to five times, and
        /// sends a fresh copy of the request message on each attempt.
        /// </summary>
        async Task<HttpResponseMessage> SendRetryableAsync(HttpRequestMessage requestMessage, CancellationToken ct)
        {
            var retry = new Retry(
                _ => true,
                retryCount: 5
            );

            try
            {
                // The body is read into bytes once so that every attempt can get its own
                // ByteArrayContent built from the same data.
                var body = requestMessage.Content == null
                    ? null
                    : await requestMessage.Content.ReadAsByteArrayAsync(ct).ConfigureAwait(false);

                var response = await retry.ExecuteAsync(async () =>
                {
                    // HttpClient refuses to send the same HttpRequestMessage instance twice, so
                    // each attempt needs a new copy.
                    var attempt = CloneRequest(requestMessage, body);
                    try
                    {
                        return await Client.SendAsync(attempt, ct).ConfigureAwait(false);
                    }
                    catch
                    {
                        // The failed attempt is disposed before rethrowing, so Retry can decide
                        // whether to run another.
                        attempt.Dispose();
                        throw;
                    }
                }).ConfigureAwait(false);

                return response;
            }
            catch (Exception e)
            {
                // This also catches cancellation, which is wrapped like any other failure.
                // WebServiceUri is null when the message has no RequestUri.
                throw new SoapClientException($"Ошибка при обращении к сервису по адресу \"{requestMessage.RequestUri}\"", e)
                {
                    WebServiceUri = requestMessage.RequestUri?.AbsoluteUri,
                };
            }
        }

        private static HttpRequestMessage CloneRequest(HttpRequestMessage source, byte[] body)
        {
            // Copies the method, URI, version and headers without validation. Content headers are
            // copied only when there is a body, and source.Content is then non-null because body
            // was read from it.
            var clone = new HttpRequestMessage(source.Method, source.RequestUri) { Version = source.Version };

            foreach (var header in source.Headers)
            {
                clone.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            if (body != null)
            {
                clone.Content = new ByteArrayContent(body);

                foreach (var header in source.Content.Headers)
                {
                    clone.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }

            return clone;
        }

        protected override HttpClient CreateClient()
        {
            var httpClient = Deps.HttpClientFactory.CreateClient(SOAP_HTTTP_CLIENT);

            httpClient.DefaultRequestHeaders.UserAgent.ParseAdd("SoapClient/0.2");

            // Proxy settings on the web service take precedence, and the provider's default proxy
            // is used only when they are null.
            var proxy = WebService.ProxySettings ?? SmevProxySettingsProvider.GetDefaultProxy();

            proxy.ConfigureClientProxy(httpClient);

            return httpClient;
        }

        /// <summary>
        /// Resets Client's proxy to the no-proxy setting first. The finally block makes sure the
        /// base cleanup still runs if that reset throws.
        /// </summary>
        protected override void CleanUpManagedResources()
        {
            try
            {
                SmevProxySettingsProvider.GetNoProxy().ConfigureClientProxy(Client);
            }
            finally
            { base.CleanUpManagedResources(); }
        }
    }
}
