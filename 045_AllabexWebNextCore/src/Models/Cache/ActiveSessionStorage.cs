using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Allabex.WebNext.Core.Models.Cache
{
    /// <summary>
    /// Хранит информацию о профилях сессий всех авторизованных пользователей.
    /// </summary>
    public class ActiveSessionStorage : IActiveSessionStorage
    {
        /// <summary>
        /// Maps session id to profile id. One profile can have many sessions.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> m_activeSessions = new();
        
        /// <summary>
        /// Регистрирует для указанной сессии указанный профиль.
        /// </summary>
        /// <param name="sessionId">Идентификатоор сессии.</param>
        /// <param name="profileId">Идентификатоор профиля.</param>
        public void Register(string sessionId, string profileId)
        {
            // If the session is already registered, its first profile is kept and this call does
            // nothing.
            m_activeSessions.TryAdd(sessionId, profileId);
        }

        /// <summary>
        /// Регистрирует выход из указанной сессии.
        /// </summary>
        /// <param name="sessionId">Идентификатор сессии.</param>
        public void Unregister(string sessionId)
        {
            // Unregistering an unknown session does nothing.
            m_activeSessions.TryRemove(sessionId, out var _);
        }

        /// <summary>
        /// Получает идентификаторы профилей, для которых есть активные сессии.
        /// </summary>
        /// <returns>Идентификаторы профилей.</returns>
        public IReadOnlyCollection<string> GetActiveProfileIds()
        {
            // Each profile appears once, however many sessions it has. The returned list is a
            // snapshot.
            return m_activeSessions.Values.Distinct().ToList();
        }
        
        /// <summary>
        /// Получает идентификаторы активных сессий для указанного профиля.
        /// </summary>
        /// <param name="profileId">Идентификатор профиля.</param>
        /// <returns>Идентификаторы сессий.</returns>
        public IReadOnlyCollection<string> GetSessionsByProfile(string profileId)
        {
            // This scans all sessions each call. An unknown profile gives an empty list.
            return m_activeSessions
                .Where(session => session.Value == profileId)
                .Select(session => session.Key)
                .ToList();
        }
    }
}
