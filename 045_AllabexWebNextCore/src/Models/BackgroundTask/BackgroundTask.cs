using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Models.BackgroundTask
{
    /// <summary>
    /// Родительский класс для фоновых сценариев.
    /// Фоновый сценарий - это что-то долгое/тяжёлое на сервере, что выполняется в фоне,
    /// а результаты по нему отправляются клиенту через SignalR.
    /// Поиск фонового сценария происходит по его идентификатору сессии с проверкой идентификатора клиента,
    /// см. BackgroundTaskProvider.
    /// </summary>
    public abstract class BackgroundTask
    {
        /// <summary>
        /// This is a fresh GUID per task and is the key used in BackgroundTaskProvider. It is not
        /// the user's session id.
        /// </summary>
        private readonly string m_sessionId;

        /// <summary>
        /// Сессия пользователя.
        /// </summary>
        protected readonly UserSession UserSession;
        
        /// <summary>
        /// Логгер.
        /// </summary>
        protected readonly ILogger Logger;

        /// <summary>
        /// Обработчик запуска фонового сценария.
        /// </summary>
        public abstract Task Start(CancellationToken cancellationToken);

        /// <summary>
        /// Обработчик отмены фонового сценария - то есть нажатия на кнопку "Отмена".
        /// </summary>
        public abstract Task Abort(CancellationToken cancellationToken);
        
        /// <summary>
        /// Идентификатор сессии фонового сценария.
        /// </summary>
        public string SessionId => m_sessionId;
        
        /// <summary>
        /// Идентификатор клиента.
        /// </summary>
        public string ClientId => UserSession.ClientId;
        
        /// <summary>
        /// Коструктор родительского класа.
        /// </summary>
        /// <param name="logger">Логгер.</param>
        /// <param name="userSession">Сессия пользователя.</param>
        protected BackgroundTask(ILogger logger, UserSession userSession)
        {
            Logger = logger;
            UserSession = userSession;
            // A new GUID makes each task's key unique, so registering it does not clash with other
            // tasks.
            m_sessionId = System.Guid.NewGuid().ToString();
        }
        
        /// <summary>
        /// Посыл SignalR, вызывает на клиенте метод "BackgroundTaskCallback".
        /// </summary>
        /// <param name="result">Результат.</param>
        protected async Task SendSignalrResponse(object result)
        {
            // Results go only to the connection of this task's client id.
            await SignalRHub.ClientProxy(ClientId, "BackgroundTaskCallback", result);
        }
    }
}
