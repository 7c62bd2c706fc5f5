namespace Allabex.TasksProvider;

using System;
using System.Collections.Generic;
using System.Threading;

using Enums;

/// <summary>
/// Состояние исполняемой задачи
/// </summary>
public class TaskState : IDisposable
{
  /// <summary>
  /// Результат выполнения задачи
  /// </summary>
  public string ResultText { get; set; }
  /// <summary>
  /// string  Единичный результат задачи, предназначенный для отображения в месте вывода результатов пользователю
  /// </summary>
  public string HtmlResult { get; set; }

  /// <summary>
  /// Тип результата исполнения запуска задачи
  /// </summary>
  private TaskResultType m_resultType;
  /// <summary>
  /// Получение / установка типа результата исполнения запуска задачи
  /// </summary>
  /// <returns></returns>
  public TaskResultType ResultType
  {
    get { return m_resultType; }
    // Every assignment, including the same value, calls CallHandler synchronously on the setting
    // thread.
    set
    {
      m_resultType = value;
      CallHandler?.Invoke(this);
    }
  }
  /// <summary>
  /// Обработчик нотификации о выводе результата выполнения задачи, предназначенного для отображения пользователю
  /// </summary>
  public TaskStateEventHandler CallHandler;
  /// <summary>
  /// Реквизиты задачи-исполнителя
  /// </summary>
  public TaskNodeData TaskNodeData { get; set; }
  /// <summary>
  /// Аргументы вызывающей задачи (классические для консоли, т.е. ключ-значение)
  /// </summary>
  public Dictionary<string, object> Arguments { get; set; }
  /// <summary>
  /// Маркер отмены задачи
  /// </summary>
  public CancellationTokenSource CancellationTokenSource { get; }

  /// <summary>
  /// Конструтор по умолчанию
  /// </summary>
  public TaskState()
  {
    // Sets RUNNING through the property so the handler path is used. CallHandler is null at this
    // point, so nothing is notified. The other constructor leaves the type at NONE.
    ResultType = TaskResultType.RUNNING;
  }

  public TaskState(TaskNodeData taskNodeData, CancellationTokenSource cancellationTokenSource)
  {
    TaskNodeData = taskNodeData;
    CancellationTokenSource = cancellationTokenSource;
  }

  /// <summary>
  /// Writes the field directly so copying does not fire this state's handler.
  /// CancellationTokenSource is get-only and stays as it is.
  /// </summary>
  public void CopyFrom(TaskState other)
  {
    m_resultType = other.ResultType;
    ResultText = other.ResultText;
    HtmlResult = other.HtmlResult;
    CallHandler = other.CallHandler;
    TaskNodeData = other.TaskNodeData;
    Arguments = other.Arguments;
  }

  public void Dispose()
  {
    // Disposes the token source handed to the constructor, so the caller must not reuse it after
    // disposing this state.
    CancellationTokenSource?.Dispose();
  }
}
