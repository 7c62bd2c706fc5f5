/*
 * Shared base for the typed clients: it holds the HttpClient that subclasses configure and turns
 * GET and POST calls into deserialized results. Each call sends relative to the client's base
 * address and throws on a non-success status. It reads the body as a string and converts it to T
 * with Newtonsoft.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.GZ.Service.HttpClientWrapper
{
    public abstract class BaseHttpClientWrapper : IHttpClientWrapper
    {
        protected readonly HttpClient m_httpClient;

        protected BaseHttpClientWrapper(HttpClient httpClient)
        {
            // Subclass constructors write to m_httpClient straight after this runs, so it must be
            // non-null.
            m_httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
        }

        public async Task<T> GetAsync<T>(string method, CancellationToken cancellationToken)
        {
            using var response = await m_httpClient.GetAsync(method, cancellationToken);

            // A non-2xx status throws HttpRequestException here, so callers never see error
            // response bodies.
            response.EnsureSuccessStatusCode();
            var result = await response.Content.ReadAsStringAsync(cancellationToken);

            // The response is disposed when the method returns, after the whole body has already
            // been read into a string.
            return JsonConvert.DeserializeObject<T>(result);
        }

        public async Task<T> PostAsync<T>(string method, HttpContent content, CancellationToken cancellationToken)
        {
            using var response = await m_httpClient.PostAsync(method, content, cancellationToken);

            response.EnsureSuccessStatusCode();
            var result = await response.Content.ReadAsStringAsync(cancellationToken);

            return JsonConvert.DeserializeObject<T>(result);
        }
    }
}
