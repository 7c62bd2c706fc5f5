namespace Allabex.Core.WebNext.Models.Cache;

/// <summary>
/// Key-value store partitioned by clientId. The same key under different clientIds refers to
/// different entries.
/// </summary>
public interface ISessionStorage
{
    /// <summary>
    /// Возвращает объект по идентификатору clientId и key.
    /// </summary>
    object Get(string clientId, string key);

    /// <summary>
    /// Возвращает объект по идентификатору clientId и key.
    /// </summary>
    T Get<T>(string clientId, string key) where T : class;

    /// <summary>
    /// Вставляет пару ключ-значение в сессию пользователя clientId.
    /// </summary>
    void Put(string clientId, string key, object obj);

    /// <summary>
    /// Проверяем, содержится ли ключ в кэше. Тип не учитывается.
    /// </summary>
    bool ContainsKey(string clientId, string key);

    /// <summary>
    /// Удаляет запись.
    /// </summary>
    bool Remove(string clientId, string key);

    Task<object> GetAsync(string clientId, string key, CancellationToken cancellationToken = default);

    Task<T> GetAsync<T>(string clientId, string key, CancellationToken cancellationToken = default) where T : class;

    Task PutAsync(string clientId, string key, object obj, CancellationToken cancellationToken = default);

    Task<bool> ContainsKeyAsync(string clientId, string key, CancellationToken cancellationToken = default);

    Task<bool> RemoveAsync(string clientId, string key, CancellationToken cancellationToken = default);
}
