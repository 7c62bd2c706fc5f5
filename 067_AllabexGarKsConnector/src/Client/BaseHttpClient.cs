/*
 * Shared base for the typed upstream clients: sends a GET or POST to a path relative to the
 * configured BaseAddress, fails on any non-2xx status and deserializes the body with Newtonsoft
 * into the requested type.
 */
using Newtonsoft.Json;

namespace Allabex.GarKs.Connector.Client
{
    public class BaseHttpClient
    {
        private readonly HttpClient m_httpClient;

        public BaseHttpClient(HttpClient httpClient)
        {
            m_httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
        }

        public async Task<T> GetAsync<T>(string method, CancellationToken cancellationToken)
        {
            using var response = await m_httpClient.GetAsync(method, cancellationToken);
            // Throws HttpRequestException for any non-success status, so callers never receive an
            // error body as a result.
            response.EnsureSuccessStatusCode();
            var content = await response.Content.ReadAsStringAsync(cancellationToken);
            return JsonConvert.DeserializeObject<T>(content);
        }

        public async Task<T> PostAsync<T>(string method, HttpContent content, CancellationToken cancellationToken)
        {
            using var response = await m_httpClient.PostAsync(method, content, cancellationToken);
            response.EnsureSuccessStatusCode();
            var responseContent = await response.Content.ReadAsStringAsync(cancellationToken);
            return JsonConvert.DeserializeObject<T>(responseContent);
        }
    }
}
