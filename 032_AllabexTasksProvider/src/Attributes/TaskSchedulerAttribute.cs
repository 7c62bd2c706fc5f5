namespace Allabex.TasksProvider.Attributes;

using System;

/// <summary>
/// Атрибут, указывающий, что задача должна выполняться узлом планировщика задач по расписанию
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
[Serializable]
public class TaskSchedulerAttribute : TaskAttribute
{
  /// <summary>
  /// Триггеры задачи
  /// </summary>
  public Type[] SupportTriggerTypes { get; private set; }

  /// <summary>
  /// Тип узла, являющий наследником TrueTask'овских классов
  /// </summary>
  public Type CustomTaskType { get; private set; }

  /// <summary>
  /// Тип настроек задачи (если необходимо задавать адресную книгу)
  /// </summary>
  public Type ManualSettingsType { get; private set; }

  /// <summary>
  /// Задача может выполняться как сервис
  /// </summary>
  public bool SupportService { get; private set; }

  /// <summary>
  /// Видима ли задача в дереве задач
  /// </summary>
  public bool Visible { get; set; }

  /// <summary>
  /// Конструктор класса TaskSchedulerAttribute
  /// </summary>
  /// <param name="id">Идентификатор задачи</param>
  /// <param name="name">Наименование задачи</param>
  /// <param name="description">Описание задачи</param>
  /// <param name="supportTriggerTypes">Поддерживаемые триггеры</param>
  /// <param name="aliases">Ключи аргументов (алиасы), переданных задачи, по которым её нужно запустить</param>
  public TaskSchedulerAttribute(string id, string name, string description, Type[] supportTriggerTypes, params string[] aliases) :
    this(id, name, description, supportTriggerTypes, null, aliases)
  {
  }
  /// <summary>
  /// The bool overload gives isReentrant, with no custom task type, no service support and no
  /// resource type. A call such as (id, name, desc, types, true) binds here, not to the
  /// aliases-only overload.
  /// </summary>
  public TaskSchedulerAttribute(string id, string name, string description, Type[] supportTriggerTypes, bool isReentrant,params string[] aliases) :
    this(id, null, name, description, supportTriggerTypes, null, false, null, isReentrant, aliases)
  {
  }
  /// <summary>
  /// Конструктор класса TaskSchedulerAttribute
  /// </summary>
  /// <param name="id">Идентификатор задачи</param>
  /// <param name="name">Наименование задачи</param>
  /// <param name="description">Описание задачи</param>
  /// <param name="supportTriggerTypes">Поддерживаемые триггеры</param>
  /// <param name="customTaskType">Тип узла, являющий наследником класса TrueTask'овских классов</param>
  /// <param name="aliases">Ключи аргументов (алиасы), переданных задачи, по которым её нужно запустить</param>
  public TaskSchedulerAttribute(string id, string name, string description, Type[] supportTriggerTypes, Type customTaskType, params string[] aliases) :
   this(id, name, description, supportTriggerTypes, customTaskType, false, aliases)
  {
  }
  /// <summary>
  /// Конструктор класса TaskSchedulerAttribute
  /// </summary>
  /// <param name="id">Идентификатор задачи</param>
  /// <param name="name">Наименование задачи</param>
  /// <param name="description">Описание задачи</param>
  /// <param name="supportTriggerTypes">Поддерживаемые триггеры</param>
  /// <param name="customTaskType">Тип узла, являющий наследником класса Task<TCustomTaskSettings></param>
  /// <param name="supportService">Задача является сервисоподобной</param>
  /// <param name="aliases">Ключи аргументов (алиасы), переданных задачи, по которым её нужно запустить</param>
  public TaskSchedulerAttribute(string id, string name, string description, Type[] supportTriggerTypes, Type customTaskType, bool supportService, params string[] aliases) :
   this(id, name, description, supportTriggerTypes, customTaskType, supportService, null, aliases)
  {
  }
  /// <summary>
  /// Конструктор класса TaskSchedulerAttribute
  /// </summary>
  /// <param name="id">Идентификатор задачи</param>
  /// <param name="resourceType">Тип модуля, хранящего локализацию</param>
  /// <param name="name">Наименование задачи</param>
  /// <param name="description">Описание задачи</param>
  /// <param name="supportTriggerTypes">Поддерживаемые триггеры</param>
  /// <param name="customTaskType">Тип узла, являющий наследником класса Task<TCustomTaskSettings></param>
  /// <param name="supportService">Задача является сервисоподобной</param>
  /// <param name="aliases">Ключи аргументов (алиасы), переданных задачи, по которым её нужно запустить</param>
  public TaskSchedulerAttribute(string id, Type resourceType, string name, string description, Type[] supportTriggerTypes, Type customTaskType, bool supportService, params string[] aliases) :
   this(id, resourceType, name, description, supportTriggerTypes, customTaskType, supportService, null, false, aliases)
  {
  }
  /// <summary>
  /// Конструктор класса TaskSchedulerAttribute
  /// </summary>
  /// <param name="id">Идентификатор задачи</param>
  /// <param name="name">Наименование задачи</param>
  /// <param name="description">Описание задачи</param>
  /// <param name="supportTriggerTypes">Поддерживаемые триггеры</param>
  /// <param name="customTaskType">Тип узла, являющий наследником класса Task<TCustomTaskSettings></param>
  /// <param name="supportService">Задача является сервисоподобной</param>
  /// <param name="manualSettingsType">Тип настроек задачи</param>
  /// <param name="aliases">Ключи аргументов (алиасы), переданных задачи, по которым её нужно запустить</param>
  public TaskSchedulerAttribute(string id, string name, string description, Type[] supportTriggerTypes, Type customTaskType, bool supportService, Type manualSettingsType, params string[] aliases) :
   this(id, null, name, description, supportTriggerTypes, customTaskType, supportService, manualSettingsType, false, aliases)
  {
  }
  /// <summary>
  /// Конструктор класса TaskSchedulerAttribute
  /// </summary>
  /// <param name="id">Идентификатор задачи</param>
  /// <param name="resourceType">Тип модуля, хранящего локализацию</param>
  /// <param name="name">Наименование задачи</param>
  /// <param name="description">Описание задачи</param>
  /// <param name="supportTriggerTypes">Поддерживаемые триггеры</param>
  /// <param name="customTaskType">Тип узла, являющий наследником класса Task<TCustomTaskSettings></param>
  /// <param name="supportService">Задача является сервисоподобной</param>
  /// <param name="manualSettingsType">Тип настроек задачи</param>
  /// <param name="isReentrant">Может ли задача выполняться параллельно с самой собой</param>
  /// <param name="aliases">Ключи аргументов (алиасы), переданных задачи, по которым её нужно запустить</param>
  public TaskSchedulerAttribute(string id, Type resourceType, string name, string description, Type[] supportTriggerTypes, Type customTaskType, bool supportService, Type manualSettingsType, bool isReentrant, params string[] aliases) :
   base(id, resourceType, name, description, isReentrant, false, aliases)
   {
     // Every overload ends in this constructor, so Visible is always true at first and can be
     // changed only through its public setter in the attribute usage. The other properties have
     // private setters and are fixed by the chosen overload.
     SupportTriggerTypes = supportTriggerTypes;
     CustomTaskType = customTaskType;
     SupportService = supportService;
     ManualSettingsType = manualSettingsType;
     // Every constructor chain sets Visible to true, so a task is hidden only when the usage sets
     // Visible = false explicitly.
     Visible = true;
  }
}
