/*
 * Stores per-client values in one concurrent dictionary keyed by client id and key, with no
 * expiry, and Get hands back the very object that was put. The async members run the sync ones and
 * return completed tasks.
 */
using System.Collections.Concurrent;

namespace Allabex.Core.WebNext.Models.Cache;

/// <summary>
/// Session entries kept in the memory of the web server; they end with the process.
/// </summary>
public class MemorySessionStorage : ISessionStorage
{
    /// <summary>
    /// The same key under two client ids gives two separate entries.
    /// </summary>
    private readonly ConcurrentDictionary<(string ClientId, string Key), object> m_entries = new();

    public object Get(string clientId, string key)
    {
        return m_entries.TryGetValue((clientId, key), out var value) ? value : null;
    }

    public T Get<T>(string clientId, string key) where T : class
    {
        // A stored value of another type reads as null, the same as a missing key.
        return Get(clientId, key) as T;
    }

    public void Put(string clientId, string key, object obj)
    {
        // Indexer assignment adds or overwrites, so a second put replaces the value.
        m_entries[(clientId, key)] = obj;
    }

    public bool ContainsKey(string clientId, string key)
    {
        return m_entries.ContainsKey((clientId, key));
    }

    public bool Remove(string clientId, string key)
    {
        // False when nothing was stored under the pair.
        return m_entries.TryRemove((clientId, key), out _);
    }

    public Task<object> GetAsync(string clientId, string key, CancellationToken cancellationToken = default)
    {
        return Task.FromResult(Get(clientId, key));
    }

    public Task<T> GetAsync<T>(string clientId, string key, CancellationToken cancellationToken = default) where T : class
    {
        return Task.FromResult(Get<T>(clientId, key));
    }

    public Task PutAsync(string clientId, string key, object obj, CancellationToken cancellationToken = default)
    {
        Put(clientId, key, obj);
        return Task.CompletedTask;
    }

    public Task<bool> ContainsKeyAsync(string clientId, string key, CancellationToken cancellationToken = default)
    {
        return Task.FromResult(ContainsKey(clientId, key));
    }

    public Task<bool> RemoveAsync(string clientId, string key, CancellationToken cancellationToken = default)
    {
        return Task.FromResult(Remove(clientId, key));
    }
}
