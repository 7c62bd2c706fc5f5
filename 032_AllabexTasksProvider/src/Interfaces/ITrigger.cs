namespace Allabex.TasksProvider.Interfaces;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Описывает интерфейс триггеров, срабатывание которых вызывает запуск задачи
/// </summary>
public interface ITrigger
{
  /// <summary>
  /// Описание триггера
  /// </summary>
  string Description { get; }
  /// <summary>
  /// Имя триггера
  /// </summary>
  string Name { get; }

  /// <summary>
  /// Асинхронный инициализатор
  /// </summary>
  Task InitTriggerAsync(CancellationToken cancellationToken);

  /// <summary>
  /// Событие срабатывания триггера
  /// </summary>
  event EventHandler Triggered;

  /// <summary>
  /// Отписаться от событий
  /// </summary>
  void UnsubscribeFromEvents();

  /// <summary>
  /// Получить аргументы задачи
  /// </summary>
  /// <param name="sender">Отправитель</param>
  /// <param name="args">Аргументы</param>
  /// <returns>Коллекция "Ключ-значение"</returns>
  Dictionary<string, object> GetTaskArgs(object sender, EventArgs args);
}
