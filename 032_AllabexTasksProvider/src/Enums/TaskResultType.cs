namespace Allabex.TasksProvider.Enums;

using System;

/// <summary>
/// Тип результата выполнения плановой задачи
/// </summary>
[Serializable]
public enum TaskResultType
{
  /// <summary>
  /// Выполнение не происходило
  /// </summary>
  NONE = 0,
  /// <summary>
  /// Выполнена успешно
  /// </summary>
  SUCCESS,
  /// <summary>
  /// В процессе выполнения произошли ошибки
  /// </summary>
  ERROR,
  /// <summary>
  /// Выполняется
  /// </summary>
  RUNNING,
  /// <summary>
  /// Выполнена с ошибками
  /// </summary>
  PARTSUCCESS,
  /// <summary>
  /// Выполнение остановлено
  /// </summary>
  STOP
} ;
