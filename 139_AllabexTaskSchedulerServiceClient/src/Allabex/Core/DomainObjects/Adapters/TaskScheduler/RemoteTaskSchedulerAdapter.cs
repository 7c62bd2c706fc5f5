using System.Net.Http.Headers;
using System.Text;
using Allabex.Services.Common.Models;
using Allabex.TaskSchedulerService.Common.Requests;
using Allabex.TaskSchedulerService.Common.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Allabex.Core.DomainObjects.Adapters.TaskScheduler
{
    /// <summary>
    /// The task scheduler service over HTTP: each call goes to the service at the address given
    /// (settings), signed with the access token the service gave at sign-in. Nodes, triggers and
    /// settings travel as JSON with their type names, so they come back as their own classes.
    /// A refused call throws HttpRequestException with the service's message.
    /// </summary>
    public class RemoteTaskSchedulerAdapter
    {
        private static readonly JsonSerializerSettings TYPED = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };

        private readonly HttpClient m_httpClient;

        public RemoteTaskSchedulerAdapter(HttpClient httpClient)
        {
            m_httpClient = httpClient;
        }

        /// <summary>
        /// Signs in; the result is the service's <see cref="TokenResponseModel"/> (no access token when refused).
        /// </summary>
        public async Task<RemoteTaskSchedulerOutcome> GetAccessTokenAsync(string settings, string login, string password, CancellationToken cancellationToken)
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, Url(settings, "api/auth/token"))
            {
                Content = Json(new { login, password })
            };
            using var response = await m_httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
            var text = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
                return new RemoteTaskSchedulerOutcome { Result = new TokenResponseModel((int)response.StatusCode, text) };

            // The answer has two shapes: the tokens, or a refusal's code and message.
            var answer = JObject.Parse(text);
            var accessToken = (string)answer["AccessToken"];
            return new RemoteTaskSchedulerOutcome
            {
                Result = accessToken != null
                    ? new TokenResponseModel(accessToken, (string)answer["RefreshToken"], (string)answer["IdentityToken"])
                    : new TokenResponseModel((int?)answer["Code"] ?? (int)System.Net.HttpStatusCode.Unauthorized, (string)answer["Message"])
            };
        }

        /// <summary>
        /// The task tree; the result is the JSON text of the service's TaskSchedulerTreeOutcome.
        /// </summary>
        public async Task<RemoteTaskSchedulerOutcome> LoadTaskSchedulerTreeAsync(string settings, string sid, CancellationToken cancellationToken)
        {
            return new RemoteTaskSchedulerOutcome { Result = await SendAsync(HttpMethod.Get, settings, "api/tree", null, sid, cancellationToken).ConfigureAwait(false) };
        }

        public Task<RemoteTaskSchedulerOutcome> RemoteAddOrUpdateNodeDataAsync(string settings, SaveNodesDataRequest request, string sid, CancellationToken cancellationToken)
        {
            return PostAsync(settings, "api/nodes", request, sid, cancellationToken);
        }

        public Task<RemoteTaskSchedulerOutcome> RemoveAsync(string settings, List<int> links, string sid, CancellationToken cancellationToken)
        {
            return PostAsync(settings, "api/nodes/remove", links, sid, cancellationToken);
        }

        public Task<RemoteTaskSchedulerOutcome> ChangeCategoryAsync(string settings, ChangeCategoryRequest request, string sid, CancellationToken cancellationToken)
        {
            return PostAsync(settings, "api/nodes/category", request, sid, cancellationToken);
        }

        public Task<RemoteTaskSchedulerOutcome> AddTriggerAsync(string settings, TriggerRequest request, string sid, CancellationToken cancellationToken)
        {
            return PostAsync(settings, "api/triggers/add", request, sid, cancellationToken);
        }

        public Task<RemoteTaskSchedulerOutcome> RemoveTriggerAsync(string settings, TriggerRequest request, string sid, CancellationToken cancellationToken)
        {
            return PostAsync(settings, "api/triggers/remove", request, sid, cancellationToken);
        }

        /// <summary>
        /// Runs the task now, with the parameters given or, without them, its stored settings; the result is the service's answer.
        /// </summary>
        public Task<RemoteTaskSchedulerOutcome> PerformTaskAsync(string settings, int taskLink, Dictionary<string, object> parameters, string sid, CancellationToken cancellationToken)
        {
            return PostAsync(settings, $"api/tasks/{taskLink}/perform", parameters, sid, cancellationToken);
        }

        /// <summary>
        /// Codes of the tasks the service can run; the result is their list.
        /// </summary>
        public async Task<RemoteTaskSchedulerOutcome> GetScheduledTaskNamesAsync(string settings, string sid, CancellationToken cancellationToken)
        {
            var text = await SendAsync(HttpMethod.Get, settings, "api/tasks/scheduled", null, sid, cancellationToken).ConfigureAwait(false);
            return new RemoteTaskSchedulerOutcome { Result = JsonConvert.DeserializeObject<List<string>>(text) };
        }

        public async Task<RemoteTaskSchedulerOutcome<List<TaskSchedulerEventObject>>> GetEventLogAsync(string settings, string sid, CancellationToken cancellationToken)
        {
            var text = await SendAsync(HttpMethod.Get, settings, "api/events", null, sid, cancellationToken).ConfigureAwait(false);
            return new RemoteTaskSchedulerOutcome<List<TaskSchedulerEventObject>> { Result = JsonConvert.DeserializeObject<List<TaskSchedulerEventObject>>(text) };
        }

        /// <summary>
        /// Clears the event log of the task (of all tasks for 0).
        /// </summary>
        public Task<RemoteTaskSchedulerOutcome> CleanEventLogAsync(string settings, int taskLink, string sid, CancellationToken cancellationToken)
        {
            return PostAsync(settings, $"api/events/clean?taskLink={taskLink}", null, sid, cancellationToken);
        }

        private async Task<RemoteTaskSchedulerOutcome> PostAsync(string settings, string path, object body, string sid, CancellationToken cancellationToken)
        {
            var text = await SendAsync(HttpMethod.Post, settings, path, body, sid, cancellationToken).ConfigureAwait(false);
            return new RemoteTaskSchedulerOutcome { Result = text };
        }

        private async Task<string> SendAsync(HttpMethod method, string settings, string path, object body, string sid, CancellationToken cancellationToken)
        {
            using var request = new HttpRequestMessage(method, Url(settings, path));
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", sid);
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body, TYPED), Encoding.UTF8, "application/json");

            using var response = await m_httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
            var text = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException(text, null, response.StatusCode);
            return text;
        }

        private static StringContent Json(object value)
        {
            return new StringContent(JsonConvert.SerializeObject(value), Encoding.UTF8, "application/json");
        }

        private static Uri Url(string settings, string path)
        {
            return new Uri(new Uri(settings.EndsWith('/') ? settings : settings + "/"), path);
        }
    }
}
