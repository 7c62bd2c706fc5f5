/*
 * Tracks the "NoCacheColumnsLoaded" task state for one client through TaskStateProgressSession.
 * Every operation takes a list id, maps it to a session id with BuildSessionId, and passes that id
 * to the base send, read or clear method.
 */
using Allabex.WebNext.Core.Cache;
using Microsoft.AspNetCore.SignalR;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.List
{
    public class NoCacheColumnsLoadStateProgressSession : TaskStateProgressSession
    {
        public NoCacheColumnsLoadStateProgressSession(string clientId, ISessionStorage storage) : base(clientId, storage, null, "NoCacheColumnsLoaded") { }

        public void SendTaskFinishState(IHubContext<SignalRHub> hubContext, string clientListId)
        {
            SendTaskFinishState(hubContext, BuildSessionId(clientListId), clientListId);
        }

        public async Task<string> GetTaskState(string clientListId)
        {
            return await GetTaskState<string>(BuildSessionId(clientListId));
        }

        public override async Task ClearTaskState(string clientListId)
        {
            await base.ClearTaskState(BuildSessionId(clientListId));
        }

        /// <summary>
        /// A null id becomes a fresh GUID string, so two null calls never share state and a read
        /// with null never finds what a send with null stored. Longer ids are cut to their first 36
        /// characters, the same width as the clientid and key columns in PostgresSessionStorage.
        /// Example: a 40-character id keeps only its first 36 characters.
        /// </summary>
        private string BuildSessionId(string clientListId)
        {
            if (clientListId is null)
            {
                clientListId = Guid.NewGuid().ToString();
            }
            if (clientListId.Length > 36)
            {
                clientListId = clientListId.Substring(0, 36);
            }
            return clientListId;
        }
    }
}
