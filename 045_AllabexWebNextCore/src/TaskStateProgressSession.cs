/*
 * Stores task state for one client in session storage and pushes it over SignalR to the group
 * named by the client ID. Progress and finish method names are optional; without a finish method,
 * SendTaskFinishState sends nothing. State is keyed by client ID and session ID, read back with
 * GetTaskState and removed with ClearTaskState. Every operation does nothing, or returns null,
 * when the client ID is missing.
 */
using System.Threading.Tasks;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Cache;
using Microsoft.AspNetCore.SignalR;

namespace Allabex.WebNext.Core
{
    public class TaskStateProgressSession
    {
        private readonly string m_clientId;
        private readonly ISessionStorage m_sessionStorage;
        protected string progressClientMethod;
        protected string finishClientMethod;

        public TaskStateProgressSession(string clientId, ISessionStorage storage, string progressMethod = null,
            string finishMethod = null)
        {
            m_clientId = clientId;
            m_sessionStorage = storage;
            if (progressMethod != null)
                progressClientMethod = progressMethod;
            if (finishMethod != null)
                finishClientMethod = finishMethod;
        }

        public void SendTaskFinishState(IHubContext<SignalRHub> hubContext, string sessionId, object obj = null)
        {
            if (finishClientMethod != null) SendState(hubContext, finishClientMethod, sessionId, obj);
        }

        /// <summary>
        /// async void: the state is stored first, and a failure to store or send it is swallowed.
        /// </summary>
        public async void SendState(IHubContext<SignalRHub> hubContext, string method, string sessionId, object obj)
        {
            if (m_clientId == null)
                return;
            var client = hubContext.Clients.Group(m_clientId);
            try
            {
                // Storage happens first, so if it throws, the message is not sent.
                await m_sessionStorage.PutAsync(m_clientId, sessionId, obj);
                await client.SendAsync(method, obj);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Получить состояние задачи
        /// </summary>
        public async Task<T> GetTaskState<T>(string sessionId) where T : class
        {
            // Returns null without touching storage when either key is missing.
            if (m_clientId == null || sessionId == null)
                return default;
            return await m_sessionStorage.GetAsync<T>(m_clientId, sessionId);
        }

        public virtual async Task ClearTaskState(string sessionId)
        {
            // Both keys must be present, otherwise nothing is removed.
            if (m_clientId != null && sessionId != null)
                await m_sessionStorage.RemoveAsync(m_clientId, sessionId);
        }
    }
}
