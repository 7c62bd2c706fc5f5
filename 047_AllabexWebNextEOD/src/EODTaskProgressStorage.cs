using Allabex.Core.WebNext.Models.Cache;
using Allabex.WebNext.EOD.Types;

namespace Allabex.WebNext.EOD;

/// <summary>
/// Контейнер для информации о процессе задачи на сервере
/// </summary>
public class EODTaskProgressStorage
{
    private string m_clientId;
    private ISessionStorage m_sessionStorage;

    /// <summary>
    /// Хранилище информации о процессе задачи на клиенте
    /// </summary>
    /// <param name="clientId">Идентификатор клиента</param>
    /// <param name="storage">Хранилище для сохранения даных</param>
    public EODTaskProgressStorage(string clientId, ISessionStorage storage)
    {
        m_clientId = clientId;
        m_sessionStorage = storage;
    }

    /// <summary>
    /// Сохранить статус процесса задачи
    /// </summary>
    /// <param name="obj">Статус задачи</param>
    public void SetTaskProgressState(EODTaskProgressState obj)
    {
        if (m_clientId != null)
            m_sessionStorage.Put(m_clientId, obj.SessionID.ToString(), obj);
    }

    /// <summary>
    /// Получить статус процесса задачи
    /// </summary>
    /// <param name="sessionId">Идентификатор задачи</param>
    /// <returns>Статус задачи</returns>
    public EODTaskProgressState? GetTaskProgressState(string? sessionId)
    {
        if (m_clientId == null || sessionId == null) return null;
        return m_sessionStorage.Get<EODTaskProgressState>(m_clientId, sessionId);
    }

    /// <summary>
    /// Очистить статус процесса задачи
    /// </summary>
    /// <param name="sessionId">Идентификатор задачи</param>
    public void ClearTaskProgress(string? sessionId)
    {
        // чтобы удалить из кеша и обращений к кешу
        if (m_clientId != null && sessionId != null)
            m_sessionStorage.Remove(m_clientId, sessionId);
    }
}
