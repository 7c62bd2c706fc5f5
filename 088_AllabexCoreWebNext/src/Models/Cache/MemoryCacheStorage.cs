/*
 * Keeps per-client cache entries in one concurrent dictionary keyed by the pair of client id and
 * key, each wrapped with the time of its last use. Reads compare that time with the expiration
 * period through IsExpired, and only Get and Put reset it. The async members run the sync ones and
 * return completed tasks.
 */
using System.Collections.Concurrent;

namespace Allabex.Core.WebNext.Models.Cache;

/// <summary>
/// Cache entries kept in the memory of the web server. An entry expires when it has not been read or
/// written for <see cref="ExpirationPeriod"/>; expired entries are no longer found and are removed by
/// <see cref="ClearExpiredItemsAsync"/>.
/// </summary>
public class MemoryCacheStorage : ICacheStorage
{
    /// <summary>
    /// The tuple key keeps the same key of two clients apart; an expired entry stays here until
    /// ClearExpiredItemsAsync or Remove takes it out.
    /// </summary>
    private readonly ConcurrentDictionary<(string ClientId, string Key), Entry> m_entries = new();

    /// <summary>
    /// One hour by default: an entry last used at 10:00 is still found at exactly 11:00 and is gone
    /// just after.
    /// </summary>
    public MemoryCacheStorage() : this(TimeSpan.FromHours(1))
    {
    }

    public MemoryCacheStorage(TimeSpan expirationPeriod)
    {
        ExpirationPeriod = expirationPeriod;
    }

    public TimeSpan ExpirationPeriod { get; }

    public object Get(string clientId, string key)
    {
        // An expired entry reads as absent but is not removed here.
        if (!m_entries.TryGetValue((clientId, key), out var entry) || IsExpired(entry))
            return null;
        // Reading renews the entry, so one read in each period keeps it alive.
        entry.LastUse = DateTime.UtcNow;
        return entry.Value;
    }

    public T Get<T>(string clientId, string key) where T : class
    {
        return Get(clientId, key) as T;
    }

    public void Put(string clientId, string key, object obj)
    {
        // Replaces any earlier entry whole, so a put also restarts the expiry.
        m_entries[(clientId, key)] = new Entry { Value = obj, LastUse = DateTime.UtcNow };
    }

    public bool ContainsKey(string clientId, string key)
    {
        // Unlike Get, this check does not renew the entry.
        return m_entries.TryGetValue((clientId, key), out var entry) && !IsExpired(entry);
    }

    public bool Remove(string clientId, string key)
    {
        // True also for an entry that has expired but was not yet cleared.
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

    public Task<bool> ClearExpiredItemsAsync()
    {
        var removed = false;
        // The expired pairs are copied to a list before any is removed; the result is true when at
        // least one removal succeeded.
        foreach (var pair in m_entries.Where(pair => IsExpired(pair.Value)).ToList())
            removed |= m_entries.TryRemove(pair.Key, out _);
        return Task.FromResult(removed);
    }

    private bool IsExpired(Entry entry)
    {
        // Strictly greater, so at exactly the period the entry still counts as live.
        return DateTime.UtcNow - entry.LastUse > ExpirationPeriod;
    }

    private sealed class Entry
    {
        public object Value { get; init; }

        public DateTime LastUse { get; set; }
    }
}
