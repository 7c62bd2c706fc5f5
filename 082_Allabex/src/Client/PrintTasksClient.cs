using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Allabex.Reports.Core.BackgroundTasks;
using Allabex.Reports.Service.BackgroundTasks;
using Newtonsoft.Json;

namespace Allabex.Reports.Client
{
    /// <summary>
    /// Client of the print task service: starts print tasks and lists print templates. Each call carries
    /// the user's access token, when there is one, as a bearer token.
    /// </summary>
    public class PrintTasksClient
    {
        private readonly HttpClient m_httpClient;

        public PrintTasksClient(HttpClient httpClient)
        {
            m_httpClient = httpClient;
        }

        public Task<CreatePrintTaskResponse> CreateTaskAsync(CreatePrintTaskRequest request, string accessToken, CancellationToken cancellationToken = default)
        {
            return PostAsync<CreatePrintTaskResponse>("tasks", request, accessToken, cancellationToken);
        }

        public Task<PrintTemplatesDto> GetPrintTemplatesAsync(GetPrintTemplatesRequest request, string accessToken, CancellationToken cancellationToken = default)
        {
            return PostAsync<PrintTemplatesDto>("templates", request, accessToken, cancellationToken);
        }

        /// <summary>
        /// Posts the body as JSON; an answer other than success raises its status and text.
        /// </summary>
        private async Task<T> PostAsync<T>(string path, object body, string accessToken, CancellationToken cancellationToken)
        {
            using var message = new HttpRequestMessage(HttpMethod.Post, path)
            {
                Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")
            };
            if (!string.IsNullOrEmpty(accessToken))
            {
                message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            }

            using var response = await m_httpClient.SendAsync(message, cancellationToken).ConfigureAwait(false);
            var text = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException($"{(int)response.StatusCode} {response.ReasonPhrase}: {text}", null, response.StatusCode);
            }

            return JsonConvert.DeserializeObject<T>(text);
        }
    }
}
