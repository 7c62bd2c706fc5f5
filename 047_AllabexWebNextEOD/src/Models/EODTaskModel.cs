/*
 * Holds what export and import tasks share: their ids, the user session, the two ways of
 * delivering messages and static access to the background handler table keyed by session id.
 * Lookups and removals in that table act only on entries whose client id matches the caller's,
 * which ties each task to one client.
 */
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Core.Hub;
using Allabex.WebNext.EOD.Types;
using System;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.BackgroundTask;
using Microsoft.AspNetCore.SignalR;

namespace Allabex.WebNext.EOD.Models
{
    public class EODTaskModel
    {
        public UserSession UserSession;
        /// <summary>
        /// A new GUID per instance from the constructor; a derived constructor may replace it
        /// before passing it to its model.
        /// </summary>
        protected Guid m_sessionId;
        public Guid SessionId => m_sessionId;
        protected string? ClientEodId;
        protected string ClientTaskId;

        protected Microsoft.Extensions.Logging.ILogger Logger;
        protected ISessionStorage SessionStorage;
        public string ClientId => UserSession.ClientId;

        protected EODTaskProgressStorage ProgressStorage;
        protected readonly Allabex.Core.WebNext.Models.Error.WebErrorHelper WebErrorHelper = new();

        protected static void SaveModelToTaskWrapper(EODTaskModel model)
        {
            // TryAdd leaves an existing entry under the same id in place.
            BackgroundTaskProvider.Handlers.TryAdd(model.SessionId.ToString(), model);
        }

        protected static void RemoveModelFromTaskWrapper(EODTaskModel model)
        {
            RemoveModelFromTaskWrapper(model.SessionId.ToString(), model.UserSession);            
        }

        public static void RemoveModelFromTaskWrapper(string sessionId, UserSession user)
        {
            // Removes only when the entry belongs to the given user's client; otherwise nothing
            // happens.
            var model = GetModelFromTaskWrapper(sessionId, user);
            if (model != null)
            {
                BackgroundTaskProvider.Handlers.TryRemove(sessionId, out _);                
            }            
        }

        public static EODTaskModel? GetModelFromTaskWrapper(string sessionId, UserSession user)
        {
            BackgroundTaskProvider.Handlers.TryGetValue(sessionId, out var model);
            var result = (EODTaskModel)model;
            // Returns the stored task only for the same client id, otherwise null. For an unknown
            // id the model is null, and the cast keeps it null.
            return result != null && result.ClientId == user.ClientId && sessionId != null ? result : null;
        }
        

        public EODTaskModel(Microsoft.Extensions.Logging.ILogger logger, ISessionStorage sessionStorage, UserSession userSession, string clientEodId, string clientTaskId)
        {
            Logger = logger;
            SessionStorage = sessionStorage;
            UserSession = userSession;
            ClientEodId = clientEodId;
            ClientTaskId = clientTaskId;
            // Progress state is stored per client id in the given session storage.
            ProgressStorage = new EODTaskProgressStorage(ClientId, sessionStorage);
            m_sessionId = Guid.NewGuid();
        }
        
        protected async Task SendSignalrResponse(string method, object result)
        {
            // The page's connection is in the hub its host maps at /signalr: the web core's, or the modules' core's (084).
            var clientProxy = Allabex.Core.WebNext.Models.Core.Hub.SignalRHub.GetClientProxy(ClientId) ?? Allabex.WebNext.Core.SignalRHub.GetClientProxy(ClientId);
            // When neither hub has a connection for the client, the message is dropped without an
            // error.
            if (clientProxy != null)
                await clientProxy.SendAsync(method, result);
        }

        protected void SaveTaskProgressState(EODTaskProgressState obj) => ProgressStorage.SetTaskProgressState(obj);
    }
}
