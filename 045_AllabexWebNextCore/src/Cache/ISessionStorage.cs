using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.Cache;

/// <summary>
/// Key-value store partitioned by clientId. The same key under different clientIds refers to
/// different entries.
/// </summary>
public interface ISessionStorage : Allabex.Core.WebNext.Models.Cache.ISessionStorage
{
    /// <summary>
    /// Возвращает объект по идентификатору <see cref="clientId"/> и <see cref="key"/>.
    /// </summary>
    /// <param name="clientId"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    object Get(string clientId, string key);

    /// <summary>
    /// Возвращает объект по идентификатору <see cref="clientId"/> и <see cref="key"/>.
    /// </summary>
    /// <param name="clientId"></param>
    /// <param name="key"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    T Get<T>(string clientId, string key) where T : class;

    /// <summary>
    /// Вставляет пару ключ-значение в сессию пользователя <see cref="clientId"/>.
    /// </summary>
    /// <param name="clientId">Идентификатор пользователя</param>
    /// <param name="key">Ключ</param>
    /// <param name="obj">Значение</param>
    void Put(string clientId, string key, object obj);

    /// <summary>
    /// Проверяем, содержится ли ключ в кэше.
    /// Тип не учитывается.
    /// </summary>
    /// <param name="clientId">Идентификатор пользователя</param>
    /// <param name="key">Ключ</param>
    /// <returns>True, если запись содержится, иначе False</returns>
    bool ContainsKey(string clientId, string key);

    /// <summary>
    /// Удаляет запись.
    /// </summary>
    /// <param name="clientId">Идентификатор пользователя</param>
    /// <param name="key">Ключ записи</param>
    bool Remove(string clientId, string key);

    /// <summary>
    /// Возвращает объект по идентификатору <see cref="clientId"/> и <see cref="key"/>.
    /// </summary>
    /// <param name="clientId"></param>
    /// <param name="key"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<object> GetAsync(string clientId, string key, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Возвращает объект по идентификатору <see cref="clientId"/> и <see cref="key"/>.
    /// </summary>
    /// <param name="clientId"></param>
    /// <param name="key"></param>
    /// <param name="cancellationToken"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    Task<T> GetAsync<T>(string clientId, string key, CancellationToken cancellationToken = default(CancellationToken)) where T : class;

    /// <summary>
    /// Вставляет пару ключ-значение в сессию пользователя <see cref="clientId"/>.
    /// </summary>
    /// <param name="clientId">Идентификатор пользователя</param>
    /// <param name="key">Ключ</param>
    /// <param name="obj">Значение</param>
    /// <param name="cancellationToken"></param>
    Task PutAsync(string clientId, string key, object obj, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Проверяем, содержится ли ключ в кэше.
    /// Тип не учитывается.
    /// </summary>
    /// <param name="clientId">Идентификатор пользователя</param>
    /// <param name="key">Ключ</param>
    /// <param name="cancellationToken"></param>
    /// <returns>True, если запись содержится, иначе False</returns>
    Task<bool> ContainsKeyAsync(string clientId, string key, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Удаляет запись.
    /// </summary>
    /// <param name="clientId">Идентификатор пользователя</param>
    /// <param name="key">Ключ записи</param>
    /// <param name="cancellationToken"></param>
    Task<bool> RemoveAsync(string clientId, string key, CancellationToken cancellationToken = default(CancellationToken));
}
