using Allabex.CacheManagerProvider;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.Cache
{
    /// <summary>
    /// Описывает хранилище <see cref="UserSession"/>
    /// </summary>
    public interface IUserSessionStorage
    {
        /// <summary>
        /// Reports which backing store type holds the sessions.
        /// </summary>
        NoSqlCacheType CacheType { get; }

        /// <param name="clientId"></param>
        /// <returns>Сессия пользователя или null, если не найдена</returns>
        UserSession Get(string clientId);

        /// <summary>
        /// Adds or replaces the session stored for clientId.
        /// </summary>
        void PutOrUpdate(string clientId, UserSession user);

        /// <summary>
        /// Gives no result, unlike ISessionStorage.Remove, so callers cannot tell whether a session
        /// existed.
        /// </summary>
        void Remove(string clientId);

        /// <param name="clientId"></param>
        /// <returns>Сессия пользователя или null, если не найдена</returns>
        Task<UserSession> GetAsync(string clientId);

        /// <summary>
        /// Asynchronous form of PutOrUpdate.
        /// </summary>
        Task PutOrUpdateAsync(string clientId, UserSession user);

        /// <summary>
        /// Asynchronous form of Remove.
        /// </summary>
        Task RemoveAsync(string clientId);
    }
}
