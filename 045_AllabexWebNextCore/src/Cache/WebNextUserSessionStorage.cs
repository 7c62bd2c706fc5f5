using System.Threading.Tasks;

namespace Allabex.WebNext.Core.Cache;

/// <summary>
/// The host's user session storage as the web core (Allabex.Core.WebNext) names it, so the modules
/// written on that core read and write the same sessions. A session stored through it must be this
/// host's <see cref="UserSession"/>.
/// </summary>
public class WebNextUserSessionStorage : Allabex.Core.WebNext.Models.Cache.IUserSessionStorage
{
    private readonly IUserSessionStorage m_storage;

    public WebNextUserSessionStorage(IUserSessionStorage storage)
    {
        m_storage = storage;
    }

    public Allabex.Core.WebNext.Models.Core.UserSession Get(string clientId)
    {
        return m_storage.Get(clientId);
    }

    public void PutOrUpdate(string clientId, Allabex.Core.WebNext.Models.Core.UserSession user)
    {
        m_storage.PutOrUpdate(clientId, (UserSession)user);
    }

    public void Remove(string clientId)
    {
        m_storage.Remove(clientId);
    }

    public async Task<Allabex.Core.WebNext.Models.Core.UserSession> GetAsync(string clientId)
    {
        return await m_storage.GetAsync(clientId);
    }

    public Task PutOrUpdateAsync(string clientId, Allabex.Core.WebNext.Models.Core.UserSession user)
    {
        return m_storage.PutOrUpdateAsync(clientId, (UserSession)user);
    }

    public Task RemoveAsync(string clientId)
    {
        return m_storage.RemoveAsync(clientId);
    }
}
