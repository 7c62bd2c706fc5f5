using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.Extensions.Caching.Distributed;

namespace Allabex.WebNext.Core.Services.Authentication;

/// <summary>
/// Keeps the sign-in tickets in the session store of the host (the distributed cache), so the
/// cookie carries only the ticket's key; a ticket lives until it expires or is removed at
/// sign-out.
/// </summary>
public class UserSessionTicketStore : ITicketStore
{
    private const string KEY_PREFIX = "AuthTicket_";

    private readonly IDistributedCache m_cache;

    public UserSessionTicketStore(IDistributedCache cache)
    {
        m_cache = cache;
    }

    public async Task<string> StoreAsync(AuthenticationTicket ticket)
    {
        var key = KEY_PREFIX + Guid.NewGuid().ToString("N");
        await RenewAsync(key, ticket);
        return key;
    }

    public Task RenewAsync(string key, AuthenticationTicket ticket)
    {
        var options = new DistributedCacheEntryOptions();
        if (ticket.Properties.ExpiresUtc.HasValue)
            options.SetAbsoluteExpiration(ticket.Properties.ExpiresUtc.Value);
        return m_cache.SetAsync(key, TicketSerializer.Default.Serialize(ticket), options);
    }

    public async Task<AuthenticationTicket> RetrieveAsync(string key)
    {
        var bytes = await m_cache.GetAsync(key);
        return bytes == null ? null : TicketSerializer.Default.Deserialize(bytes);
    }

    public Task RemoveAsync(string key)
    {
        return m_cache.RemoveAsync(key);
    }
}
