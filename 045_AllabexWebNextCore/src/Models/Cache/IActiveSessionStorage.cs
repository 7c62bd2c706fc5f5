using System.Collections.Generic;

namespace Allabex.WebNext.Core.Models.Cache;

/// <summary>
/// Two-way mapping between session ids and profile ids.
/// </summary>
public interface IActiveSessionStorage
{
    /// <summary>
    /// Links sessionId to profileId. One profile may have many sessions.
    /// </summary>
    void Register(string sessionId, string profileId);
    /// <summary>
    /// Takes only sessionId, so a session is removed without knowing its profile.
    /// </summary>
    void Unregister(string sessionId);
    
    /// <summary>
    /// Возвращает профили, у которых активна как минимум одна сессия.
    /// </summary>
    IReadOnlyCollection<string> GetActiveProfileIds();
    
    /// <summary>
    /// Gives the sessions registered for one profile.
    /// </summary>
    IReadOnlyCollection<string> GetSessionsByProfile(string profileId);
}
