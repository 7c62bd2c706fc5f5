using Allabex.Core.WebNext.Models.Core;

namespace Allabex.Core.WebNext.Models.Cache;

/// <summary>
/// Store of <see cref="UserSession"/> by client id.
/// </summary>
public interface IUserSessionStorage
{
    /// <returns>Сессия пользователя или null, если не найдена</returns>
    UserSession Get(string clientId);

    /// <summary>
    /// Adds or replaces the session stored for clientId.
    /// </summary>
    void PutOrUpdate(string clientId, UserSession user);

    void Remove(string clientId);

    /// <returns>Сессия пользователя или null, если не найдена</returns>
    Task<UserSession> GetAsync(string clientId);

    Task PutOrUpdateAsync(string clientId, UserSession user);

    Task RemoveAsync(string clientId);
}
