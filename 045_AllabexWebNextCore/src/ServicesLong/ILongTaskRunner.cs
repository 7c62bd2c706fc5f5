using System;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.ServicesLong;

/// <summary>
/// Сервис продолжительных задач, при запуске задачи, вернется информация о задаче.
/// Для каждого нового подключения, сервис ищет все продолжительные задачи и отправляет уведомления пользователям.
/// Так-же, имеется проверка для завершения задачи, при закрытии клиента.
/// </summary>
public interface ILongTaskRunner
{
    /// <summary>
    /// Выполнение задачи
    /// </summary>
    /// <param name="action">Action для выполнения</param>
    /// <param name="description">Описание фонового события</param>
    /// <param name="polling">
    /// Механизм оповещения клиентов:
    /// false - передает информацию через signalR
    /// true - осведомлен о состоянии задачи клиент сам
    /// </param>
    /// <typeparam name="T">
    /// Тип действия
    /// </typeparam>
    /// <returns>
    /// Возвращает информацию о фоновой задаче
    /// </returns>
    LongTaskInfo Execute<T>(
        Func<T, LongTaskInfo, CancellationTokenSource, Task> action,
        string description = null,
        bool polling = false);

    /// <summary>
    /// Выполнение задачи
    /// </summary>
    /// <param name="action">Action для выполнения</param>
    /// <param name="description">Описание фонового события</param>
    /// <param name="polling">
    /// Механизм оповещения клиентов:
    /// false - передает информацию через signalR
    /// true - осведомлен о состоянии задачи клиент сам
    /// </param>
    /// <returns>
    /// Возвращает информацию о фоновой задаче
    /// </returns>
    LongTaskInfo Execute(
        Func<LongTaskInfo, CancellationTokenSource, Task> action,
        string description = null,
        bool polling = false);

    /// <summary>
    /// Отменить задачу
    /// </summary>
    /// <param name="id">Идентификатор задачи</param>
    void Cancel(string id);
}
