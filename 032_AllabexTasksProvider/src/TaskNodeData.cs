namespace Allabex.TasksProvider;

using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Allabex.TasksProvider.Enums;
using Allabex.TasksProvider.Interfaces;
using Allabex.Utilities.Serialization;

using Newtonsoft.Json;

/// <summary>
/// Класс, хранящий детали задачи
/// </summary>
[Serializable()]
public class TaskNodeData : NodeData
{
  private string m_taskId;
  /// <summary>
  /// Идентификационный код задачи
  /// </summary>
  public string TaskID
  {
    get => m_taskId; set => m_taskId = value;
  }

  private string m_description;
  /// <summary>
  /// Описание задача (task'a)
  /// </summary>
  public string Description
  {
    get => m_description; set => m_description = value;
  }

  private DateTime m_nextTime;
  /// <summary>
  /// Время следующего запуска задачи
  /// </summary>
  public DateTime NextTime
  {
    get => m_nextTime; set => m_nextTime = value;
  }

  private DateTime m_lastTime;
  /// <summary>
  /// Время последнего окончания выполнения или запуска задачи
  /// </summary>
  public DateTime LastTime
  {
    get => m_lastTime; set => m_lastTime = value;
  }

  /// <summary>
  /// Holds live run states only. It is ignored by XML and JSON, so it is always empty after
  /// loading.
  /// </summary>
  private List<TaskState> m_runningTasks;
  /// <summary>
  /// Запущенные процессы
  /// </summary>
  [XmlIgnore, JsonIgnore]
  public List<TaskState> RunningTasks
  {
    get => m_runningTasks ?? (m_runningTasks = new List<TaskState>()); set => m_runningTasks = value;
  }

  private TaskResultType m_lastResult;
  /// <summary>
  /// Тип последнего результата выполнения задачи
  /// </summary>
  public TaskResultType LastResult
  {
    get => m_lastResult; set => m_lastResult = value;
  }

  private bool m_allowPerformTask;
  /// <summary>
  /// Разрешить выполнять задачу
  /// </summary>
  public bool AllowPerformTask
  {
    get => m_allowPerformTask; set => m_allowPerformTask = value;
  }
  /// <summary>
  /// Created at field initialization, so TaskSettings can read EnclosedObject without a null check
  /// until SerializableSettings is assigned null.
  /// </summary>
  private SerializableObject m_serializableSettings = new SerializableObject();

  /// <summary>
  /// Сериализуемая обертка вокруг настроек, реализующих интерфейс ICustomTaskSettings
  /// </summary>
  public SerializableObject SerializableSettings { get => m_serializableSettings; set => m_serializableSettings = value; }


  /// <summary>
  /// Значения пользовательских параметров задачи
  /// </summary>
  [XmlIgnore, JsonIgnore]
  public ICustomTaskSettings TaskSettings { get => (ICustomTaskSettings)m_serializableSettings.EnclosedObject; set => m_serializableSettings.EnclosedObject = value; }


  private bool m_alert;
  /// <summary>
  /// Указывает, требует ли задача действия от пользователя для перехода в "состояние OK"
  /// </summary>
  public bool Alert
  {
    get => m_alert; set => m_alert = value;
  }

  private bool m_enabled;
  /// <summary>
  /// Является ли задача разрешенной к выполнению
  /// </summary>
  public bool Enabled
  {
    get => m_enabled; set => m_enabled = value;
  }

  private bool m_visible;
  /// <summary>
  /// Является ли задача видимой пользователю
  /// </summary>
  public bool Visible
  {
    get => m_visible; set => m_visible = value;
  }

  private bool m_isTracing;
  /// <summary>
  /// В задаче включен режим трассировки
  /// </summary>
  public bool IsTracing
  {
    get => m_isTracing; set => m_isTracing = value;
  }


  ///<summary>
  /// Конструктор класса TaskNodeData
  /// </summary>
  /// <param name="taskId">Идентификатор задачи</param>
  /// <param name="name">Наименования задачи</param>
  /// <param name="description">Описание задачи</param>
  /// <param name="triggers">Триггеры</param>
  /// <param name="triggerFilter">Фильтр триггеров</param>
  public TaskNodeData(string taskId, string name, string description, List<ITrigger> triggers, List<ITrigger> triggerFilter) :
    base(name, triggers, triggerFilter)
  {
    m_taskId = taskId;
    m_description = description;
    m_enabled = true;
    m_visible = true;
  }

  

  /// <summary>
  /// xml/JSON-сериализация
  /// </summary>
  protected TaskNodeData()
  {
    // The deserialization constructor sets the same defaults as the public one, enabled and
    // visible. Stored values then overwrite them.
    m_alert = false;
    m_enabled = true;
    m_visible = true;
  }

  /// <summary>
  /// Установить результат выполнения задачи
  /// </summary>
  /// <param name="resultType">Результат выполнения задачи</param>
  /// <returns>true, если результат изменен, false - если нет</returns>
  public bool SetResult(TaskResultType resultType)
  {
    // The result is not changed while any run is active, or when it is the same as the current
    // one. Only a real change returns true, so callers can react to that alone.
    if (this.RunningTasks.Count > 0 || this.m_lastResult == resultType)
    {
      return false;
    }
    this.m_lastResult = resultType;
    return true;
  }
  /// <summary>
  /// Устанавливает значения по указанному узлу
  /// </summary>
  /// <param name="taskNodeData"></param>
  public void Set(TaskNodeData taskNodeData)
  {
    this.Description = taskNodeData.Description;
    this.Alert = taskNodeData.Alert;
    this.Enabled = taskNodeData.m_enabled;
    this.AllowPerformTask = taskNodeData.AllowPerformTask;
    this.Name = taskNodeData.Name;
    this.NextTime = taskNodeData.NextTime;
    this.SerializableSettings = taskNodeData.SerializableSettings;
  }
}
