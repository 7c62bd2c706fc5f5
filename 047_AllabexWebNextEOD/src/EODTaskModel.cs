using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Models.BackgroundTask;
using Allabex.WebNext.EOD.Types;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.EOD;

/// <summary>
/// Информация о задаче
/// </summary>
public class EODTaskModel
{
    /// <summary>
    /// Сессия пользователя
    /// </summary>
    public UserSession UserSession;
    
    /// <summary>
    /// Идентификатор экземпляра webEod на клиенте (идентифицирует окно обработки)
    /// </summary>
    protected string ClientEodId;

    /// <summary>
    /// Идентификатор задачи на клиенте
    /// </summary>
    protected string ClientTaskId;

    /// <summary>
    /// Логгер
    /// </summary>
    protected ILogger Logger;

    /// <summary>
    /// Хранилище сессий
    /// </summary>
    protected ISessionStorage SessionStorage;

    /// <summary>
    /// Идентификатор сессии
    /// </summary>
    protected Guid m_sessionId;

    /// <summary>
    /// Хранилище статуса выполнения задачи
    /// </summary>
    protected EODTaskProgressStorage ProgressStorage;

    /// <summary>
    /// Сохраняет модель в обертку
    /// </summary>
    /// <param name="model">Модель</param>
    protected static void SaveModelToTaskWrapper(EODTaskModel model)
    {
        BackgroundTaskProvider.Handlers.TryAdd(model.SessionId.ToString(), model);
    }

    /// <summary>
    /// Удаляет модель в обертке
    /// </summary>
    /// <param name="model">Модель</param>
    protected static void RemoveModelFromTaskWrapper(EODTaskModel model)
    {
        RemoveModelFromTaskWrapper(model.SessionId.ToString(), model.UserSession);
    }

    /// <summary>
    /// Удаляет модель в обертке
    /// </summary>
    /// <param name="sessionId">Идентификатор сессии</param>
    /// <param name="user">Сессия пользователя</param>
    public static void RemoveModelFromTaskWrapper(string sessionId, UserSession user)
    {
        var model = GetModelFromTaskWrapper(sessionId, user);

        if (model != null) BackgroundTaskProvider.Handlers.TryRemove(sessionId, out object? m);
    }

    /// <summary>
    /// Получить модель в обертку
    /// </summary>
    /// <param name="sessionId">Идентификатор сессии</param>
    /// <param name="user">Сессия пользователя</param>
    /// <returns>Модель задачи</returns>
    public static EODTaskModel GetModelFromTaskWrapper(string? sessionId, UserSession user)
    {
        if (sessionId == null) return null;
        BackgroundTaskProvider.Handlers.TryGetValue(sessionId, out object? obj);
        var eodTaskModel = (EODTaskModel?)obj;
        return eodTaskModel != null &&
               eodTaskModel.ClientId == user.ClientId &&
               sessionId != null
            ? eodTaskModel
            : null;
    }


    /// <summary>
    /// Идентификатор сессии
    /// </summary>
    public Guid SessionId
    {
        get { return m_sessionId; }
    }

    /// <summary>
    /// Идентификатор клиента
    /// </summary>
    public string ClientId
    {
        get { return UserSession.ClientId; }
    }

    /// <summary>
    /// Конструктор задачи
    /// </summary>
    /// <param name="logger">Логгер</param>
    /// <param name="sessionStorage">Хранилище сессий</param>
    /// <param name="userSession">Сессия пользователя</param>
    /// <param name="clientEodId">Идентификатор экземпляра eod на клиенте (идентифицирует окно обработки)</param>
    /// <param name="clientTaskId">Идентификатор задачи на клиенте</param>
    public EODTaskModel(ILogger logger, ISessionStorage sessionStorage, UserSession userSession, string clientEodId,
        string clientTaskId)
    {
        Logger = logger;
        SessionStorage = sessionStorage;
        UserSession = userSession;
        ClientEodId = clientEodId;
        ClientTaskId = clientTaskId;

        ProgressStorage = new EODTaskProgressStorage(ClientId, sessionStorage);
        
        m_sessionId = Guid.NewGuid();
    }

    /// <summary>
    /// Отправка сообщения на клиент по signalR
    /// </summary>
    /// <param name="method">Метод</param>
    /// <param name="result">Результат</param>
    protected async Task SendSignalrResponse(string method, object result)
    {
        var clientProxy = SignalRHub.GetClientProxy(ClientId);

        if (clientProxy != null)
            await clientProxy.SendAsync(method, result);
    }

    /// <summary>
    /// Сохранить статус процесса задачи
    /// </summary>
    /// <param name="obj">Статус задачи</param>
    protected void SaveTaskProgressState(EODTaskProgressState obj)
    {
        ProgressStorage.SetTaskProgressState(obj);
    }
}
