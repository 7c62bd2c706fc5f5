/*
 * Keeps the latest progress of each long-running task in a process-wide dictionary keyed by task
 * ID, and returns it together with any stored result. Loading progress becomes push arguments
 * carrying the row count and a fixed caption, which are converted to message parameters and
 * cached. GetStatus returns those cached parameters along with the object held in session storage.
 */
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Cache;
using Allabex.Webservice.Client.LongCommands;

namespace Allabex.WebNext.Core
{
    public static class TaskClient
    {
        private static readonly ConcurrentDictionary<string, object> m_statusCache = new();

        private static Task OnProgress(PushProgressChangedEventArgs args)
        {
            if (args?.TaskID == null)
                return Task.CompletedTask;
            object[] parameters = new ProgressMessage.FabricMessage(args).GetMessageParamsObjects();
            // The entry is replaced in a single step, so the latest update for the task is kept.
            m_statusCache[args.TaskID] = parameters;
            return Task.CompletedTask;
        }

        public static async Task OnProgress(string clientId, string taskId, LoadingProgressEventArgs args)
        {
            if (taskId == null)
                return;
            var pushArgs = new PushProgressChangedEventArgs(args.RowsCount, "Загрузка данных ")
            {
                TaskID = taskId, ClientId = clientId
            };
            await OnProgress(pushArgs);
        }

        public static async Task<object> GetStatus(string taskId, string clientId, ISessionStorage sessionStorage)
        {
            // status stays null when no progress has been cached for the task.
            m_statusCache.TryGetValue(taskId, out var status);
            var someObject = await sessionStorage.GetAsync(clientId, taskId);
            // A stored result is cleared once it has been read, so later calls get null for it.
            if (someObject != null)
                await sessionStorage.PutAsync(clientId, taskId, null);

            return new
            {
                status,
                someObject
            };
        }
    }
}
