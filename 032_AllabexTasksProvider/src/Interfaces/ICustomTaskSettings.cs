namespace Allabex.TasksProvider.Interfaces;

using System.Collections.Generic;

/// <summary>
/// Описывает класс настроек задачи, пользовательских значений задачи
/// </summary>
public interface ICustomTaskSettings
{
  /// <summary>
  /// Запускать задачу в ручном режиме, по кнопке
  /// </summary>
  bool ManualStart { get; set; }
  /// <summary>
  /// Структура для описания выбранных пользователем значений в ручном режиме
  /// </summary>
  IManualTaskSettings ManualTaskSettings { get; set; }

  /// <summary>
  /// Получить настройки в виде коллекции "ключ-значение"
  /// </summary>
  /// <returns></returns>
  Dictionary<string, object> GetSettings();
}
