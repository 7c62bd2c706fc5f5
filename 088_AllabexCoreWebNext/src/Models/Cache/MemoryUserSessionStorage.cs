/*
 * Keeps one UserSession per client id in a concurrent dictionary; the stored object itself is
 * handed out, so changes a caller makes to it are seen by later gets. The async members wrap the
 * sync ones.
 */
using System.Collections.Concurrent;
using Allabex.Core.WebNext.Models.Core;

namespace Allabex.Core.WebNext.Models.Cache;

/// <summary>
/// Sessions kept in the memory of the web server; they end with the process.
/// </summary>
public class MemoryUserSessionStorage : IUserSessionStorage
{
    private readonly ConcurrentDictionary<string, UserSession> m_sessions = new();

    public UserSession Get(string clientId)
    {
        // A null client id makes the dictionary throw ArgumentNullException instead of giving
        // null.
        return m_sessions.TryGetValue(clientId, out var session) ? session : null;
    }

    public void PutOrUpdate(string clientId, UserSession user)
    {
        // Overwrites any session already stored for the client id.
        m_sessions[clientId] = user;
    }

    public void Remove(string clientId)
    {
        // Removing a client id that has no session does nothing.
        m_sessions.TryRemove(clientId, out _);
    }

    public Task<UserSession> GetAsync(string clientId)
    {
        return Task.FromResult(Get(clientId));
    }

    public Task PutOrUpdateAsync(string clientId, UserSession user)
    {
        PutOrUpdate(clientId, user);
        return Task.CompletedTask;
    }

    public Task RemoveAsync(string clientId)
    {
        Remove(clientId);
        return Task.CompletedTask;
    }
}
