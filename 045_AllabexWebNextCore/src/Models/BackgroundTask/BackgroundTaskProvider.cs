using System.Collections.Concurrent;

namespace Allabex.WebNext.Core.Models.BackgroundTask
{
    ///<summary>
    /// Провайдер фоновых задач
    ///</summary>
    public static class BackgroundTaskProvider
    {
        #region Defines

        // Словарь фоновых задач (идентификатор сессии задачи => задача).
        public static readonly ConcurrentDictionary<string, object> Handlers = new();

        #endregion

        #region Methods

        /// <summary>
        /// Возвращает таск операцию для данного пользователя
        /// </summary>
        /// <typeparam name="T">Класс таска</typeparam>
        /// <param name="sessionId">Идентификатор сессии таска</param>
        /// <param name="user">Сессия пользователя</param>
        /// <returns>Таск операция.</returns>
        public static BackgroundTask GetBackgroundTask<T>(string sessionId, UserSession user) where T: BackgroundTask
        {
            // A missing id leaves rslt null. A task stored under a different type makes the cast
            // throw InvalidCastException.
            object rslt = null;
            if (sessionId != null) Handlers.TryGetValue(sessionId, out rslt);
            var existingTask = (T)rslt;
            // A task is returned only to the client that owns it. Otherwise the result is null.
            return existingTask is not null && existingTask.ClientId == user.ClientId && sessionId != null ? existingTask : default;
        }

        /// <summary>
        /// Регистрирует фоновый таск
        /// </summary>
        /// <param name="task">Таск для регистрации</param>
        public static void RegisterBackgroundTask(BackgroundTask task)
        {
            // With unique GUID keys this adds once. Registering the same task again does nothing.
            Handlers.TryAdd(task.SessionId, task);
        }

        /// <summary>
        /// Снимает регистрацию в провайдере фоновых задач.
        /// </summary>
        /// <param name="task">Таск для снятия с регистрации</param>
        public static void UnregisterBackgroundTask(BackgroundTask task)
        {
            // Removing a task that is not registered does nothing.
            Handlers.TryRemove(task.SessionId, out var _);
        }
        #endregion
    }
}
