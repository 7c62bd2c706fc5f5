namespace Allabex.Poib.Connector.Repository;

/// <summary>Интерфейс хранилища каждой из записей</summary>
/// <typeparam name="T">Тип записи</typeparam>
public interface IRepository<T>
{
    /// <summary>Получить запись</summary>
    Task<T> GetAsync(string id, CancellationToken cancellationToken);

    /// <summary>Создать запись</summary>
    Task CreateAsync(T entity, CancellationToken cancellationToken);

    /// <summary>Обновить запись</summary>
    Task UpdateAsync(T entity, CancellationToken cancellationToken);

    /// <summary>Удалить запись</summary>
    Task DeleteAsync(T entity, CancellationToken cancellationToken);
}
