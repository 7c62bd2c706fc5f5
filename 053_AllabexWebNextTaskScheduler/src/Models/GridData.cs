/*
 * Converts scheduler data into plain shapes for the page, and converts page data back.
 * CategoriesTreeData turns category tree nodes into a nested TaskSchedulerCategoryNode list.
 * EventsLogData maps event objects to rows with readable action text, and TaskTypesData filters
 * task attributes by a list of IDs. TaskData works in the other direction: ToNodeData builds a
 * TaskNodeData, rebuilding each trigger from JSON through GetTriggerInstance and binding custom
 * settings to a type looked up through TaskSchedulerHelper. The lowercase public fields become the
 * serialized member names.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Allabex.Core;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Core.Exceptions;
using Allabex.Core.Tree;
using Allabex.TaskSchedulerService.Common.Tasks;
using Allabex.Utilities;
using Allabex.WebNext.TaskScheduler.Providers;
using Allabex.WorkScheduler;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.TaskScheduler.Models
{
    /// <summary>
    /// Список категорий.
    /// </summary>
    public static class CategoriesTreeData
    {
        /// <summary>
        /// Categories grid data.
        /// </summary>
        /// <param name="nodes">The nodes.</param>
        /// <returns>List of <see cref="TaskSchedulerCategoryNode"/>.</returns>
        public static List<TaskSchedulerCategoryNode> GetCategoriesTree(List<INode<NodeData>> nodes)
        {
            List<TaskSchedulerCategoryNode> categories = new List<TaskSchedulerCategoryNode>();

            // Only nodes whose Data is CategoryNodeData are kept, so any other node at this level
            // is dropped together with its whole subtree, because recursion only descends from
            // category nodes.
            List<INode<NodeData>> categoryNodes = nodes.Where(nodeData => nodeData.Data is CategoryNodeData).ToList();

            // Nodes with a null Name are skipped, which also keeps the Name.Replace calls in
            // GetNode from receiving null.
            foreach (INode<NodeData> node in categoryNodes.Where(node => node.Data?.Name != null))
            {
                TaskSchedulerCategoryNode categoryNode = GetNode(node);

                if (node.DirectChildCount > 0)
                {
                    // Recursion runs the same filter on each level, so the result mirrors the
                    // category hierarchy; for example, category A with child category B and a task
                    // node yields A.children = [B]. A leaf keeps the empty list created by GetNode
                    // rather than null.
                    categoryNode.children = GetCategoriesTree(node.DirectChildren.Nodes.ToList());
                }

                categories.Add(categoryNode);
            }

            return categories;
        }

        private static TaskSchedulerCategoryNode GetNode(INode<NodeData> node)
        {
            CategoryNodeData categoryNode = (CategoryNodeData) node.Data;

            // Quotes and line breaks in the name are normalised: "a'b\r\nc" becomes a"b c, since '
            // turns into ", \r into a space and \n is removed. Root categories (ParentLink 0) get
            // the folder icon and every other category gets the other class.
            TaskSchedulerCategoryNode treeNode = new TaskSchedulerCategoryNode
            {
                link = categoryNode.Link,
                parentLink = categoryNode.ParentLink,
                text = categoryNode.Name.Replace("'", "\"", StringComparison.CurrentCulture).Replace("\r", " ", StringComparison.CurrentCulture).Replace("\n", "", StringComparison.CurrentCulture),
                iconCls = categoryNode.ParentLink == 0 ? "ks-icon-folder" : "ks-icon-currency",
                children = new List<TaskSchedulerCategoryNode>()
            };

            return treeNode;
        }

        /// <summary>
        /// IsReference makes Json.NET emit $id/$ref markers, so a node instance reached twice is
        /// written once and then referenced.
        /// </summary>
        [JsonObject(IsReference = true)]
        public class TaskSchedulerCategoryNode
        {
            public int link;
            public int parentLink;
            public string text;
            public string iconCls;

            public List<TaskSchedulerCategoryNode> children;
        }
    }

    /// <summary>
    /// Журнал событий.
    /// </summary>
    public static class EventsLogData
    {
        public static List<EventLogData> GetEventsLogData(List<TaskSchedulerEventObject> eventObjects)
        {
            // Events map one-to-one in input order; an action that GetResultTaskActionAsString
            // does not name throws ArgumentOutOfRangeException and fails the whole list.
            return eventObjects.Select(eventObject => new EventLogData
            {
                dateTime = eventObject.Date,
                taskName = eventObject.TaskName,
                result = eventObject.ResultText,
                action = TaskSchedulerHelper.GetResultTaskActionAsString(eventObject.Action)
            }).ToList();
        }

        public class EventLogData
        {
            public DateTime dateTime;
            public string taskName;
            public string action;
            public string result;
        }
    }

    /// <summary>
    /// Данные задачи грида задач.
    /// </summary>
    public class TaskData
    {
        public int link;
        public bool allowPerformTask;
        public string name;
        public string description;
        public bool enabled;
        public string triggersDescription;
        public DateTime? nextTime;
        public DateTime? lastTime;
        public string lastResult;
        public string taskId;
        public List<TriggerData> triggersData;
        public Dictionary<string, object> settings;

        /// <summary>
        /// Requires triggersData to be non-null. The node gets settings only when the task type
        /// declares a custom settings type that implements ICustomTaskSettings; otherwise it is
        /// returned without them.
        /// </summary>
        public TaskNodeData ToNodeData(TaskSchedulerHelper taskSchedulerHelper)
        {
            // A Trigger from the page arrives as a JSON object; one of an imported file (GetTasksData) is the trigger itself.
            List<ITrigger> triggers = triggersData.
                Select(triggerData => triggerData.Trigger as ITrigger ?? GetTriggerInstance((JObject) triggerData.Trigger)).ToList();

            // The second trigger list passed to the constructor is always empty here.
            TaskNodeData taskNodeData = new TaskNodeData(taskId, name, description, triggers, new List<ITrigger>())
            {
                Link = link,
                Enabled = enabled,
                AllowPerformTask = allowPerformTask
            };

            Type settingsType = taskSchedulerHelper.GetSettingsTypeByTaskId(this.taskId);
            // Unknown task IDs and task types without a settings type return early, with
            // TaskSettings left unset.
            if (settingsType == null)
            {
                return taskNodeData;
            }

            if (!typeof(ICustomTaskSettings).IsAssignableFrom(settingsType))
            {
                return taskNodeData;
            }

            // The settings dictionary is round-tripped through JSON text so it can be rebound to
            // the concrete settings type. TypeNameHandling.None means the target type comes only
            // from settingsType, never from type names inside the data. Null settings serialize to
            // "null" and produce a null TaskSettings.
            ICustomTaskSettings taskSettings = (ICustomTaskSettings)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(this.settings), settingsType, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
            taskNodeData.TaskSettings = taskSettings;

            return taskNodeData;
        }

        /// <summary>
        /// Получить данные триггера из переданного объекта.
        /// </summary>
        /// <param name="trigger">Информация о триггере.</param>
        /// <returns>Экземпляр триггера.</returns>
        /// <exception cref="SoftException">
        /// Не указан тип триггера.
        /// или
        /// Ошибка при определении триггера с типом
        /// или
        /// Ошибка при определении типа повторяющегося расписания.
        /// </exception>
        private static ITrigger GetTriggerInstance(JObject trigger)
        {
            // Определение типа триггера
            string triggerType = trigger.GetValue("Type")?.ToString();

            // A missing or null "Type" property is rejected before any type lookup.
            if (triggerType == null)
            {
                throw new SoftException(LocalizableResources.TaskData_GetTriggerInstance_Не_указан_тип_триггера);
            }

            // Type.GetType resolves only assembly-qualified names, or names in the calling
            // assembly or mscorlib, so other short names come back null and fall into the error
            // below.
            Type type = Type.GetType(triggerType);

            // A type that resolves but does not implement ITrigger is rejected with the same
            // message, which includes the raw type string.
            if (type == null || !typeof(ITrigger).IsAssignableFrom(type))
            {
                throw new SoftException(string.Format(LocalizableResources.TaskData_GetTriggerInstance_Ошибка_при_определении_триггера_с_типом__0_, triggerType));
            }

            // Конвертация полученой информации в требуемый объект триггера
            ITrigger taskTrigger = (ITrigger)JsonConvert.DeserializeObject(trigger.ToString(), type, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });

            // A null deserialization result is passed back as null, so the trigger list built in
            // ToNodeData can contain null entries.
            if (taskTrigger == null)
            {
                return null;
            }

            // Only ScheduledTrigger needs its settings rebuilt by hand; any other trigger type is
            // complete after plain deserialization.
            if (type != typeof(ScheduledTrigger))
            {
                return taskTrigger;
            }

            // по скольку мы не смогли определить точный тип Schedule, то делаем это руками
            ScheduledTrigger scheduledTrigger = taskTrigger as ScheduledTrigger;
            // The raw settings are read from SerializableSettings.Object in the original JSON,
            // because the schedule's concrete type cannot be inferred by the deserializer.
            JObject triggerSettings = (JObject)trigger.GetValue("SerializableSettings")?["Object"];

            // If deserialization did not already produce ScheduledTriggerSettings, settings are
            // built from the raw object, or created empty when it is absent, and attached to the
            // trigger.
            if (!(scheduledTrigger.SerializableSettings.EnclosedObject is ScheduledTriggerSettings scheduledTriggerSettings))
            {
                scheduledTriggerSettings = triggerSettings?.ToObject<ScheduledTriggerSettings>() ?? new ScheduledTriggerSettings();
                scheduledTrigger.SerializableSettings.EnclosedObject = scheduledTriggerSettings;
            }

            string description = triggerSettings?["Description"]?.ToString() ?? string.Empty;

            JObject scheduleObj = (JObject)triggerSettings?["Schedule"];
            // scheduleType stays null when there is no schedule object or no ScheduleType
            // property; in that case, and for any other type, the Schedule already present is left
            // as it is.
            Enums.ScheduleType? scheduleType = scheduleObj?.GetValue("ScheduleType")?.ToString().ConvertToEnum<Enums.ScheduleType>();

            scheduledTriggerSettings.Description = description;
            if (scheduleType == Enums.ScheduleType.OneTime)
            {
                scheduledTriggerSettings.Schedule = scheduleObj.ToObject<OneTimeSchedule>();
            }
            else if (scheduleType == Enums.ScheduleType.Repetition)
            {
                // For repetition schedules, Occurs chooses the concrete class: Day gives
                // DailySchedule, Week gives WeeklySchedule and Month gives MonthlySchedule.
                Enums.FrequencyUnit unit = scheduleObj["Occurs"].ToObject<Enums.FrequencyUnit>();

                scheduledTriggerSettings.Schedule = unit switch
                {
                    Enums.FrequencyUnit.Day => scheduleObj.ToObject<DailySchedule>(),
                    Enums.FrequencyUnit.Week => scheduleObj.ToObject<WeeklySchedule>(),
                    Enums.FrequencyUnit.Month => scheduleObj.ToObject<MonthlySchedule>(),
                    _ => null
                };

                // Any other unit leaves Schedule null, and that is reported as an error instead of
                // returning a trigger without a schedule.
                if (scheduledTriggerSettings.Schedule == null)
                {
                    throw new SoftException(LocalizableResources.TaskData_GetTriggerInstance_Ошибка_при_определении_типа_повторяющегося_расписания);
                }
            }

            return taskTrigger;
        }
    }

    /// <summary>
    /// Вспомогательный класс для формирования Возможных типов задач на страницу создания и редактирования задач.
    /// </summary>
    public static class TaskTypesData
    {
        /// <summary>
        /// Keeps the attributes whose ID appears in scheduledTaskNames, in the order of
        /// localScheduledTasks. A null name list gives an empty result rather than an exception.
        /// </summary>
        public static List<TaskTypeData> GetTaskTypesData(List<string> scheduledTaskNames, List<TaskSchedulerAttribute> localScheduledTasks)
        {
            // Получение списка Id задач для отображение в выпадающем списке
            List<TaskTypeData> taskTypesData = localScheduledTasks.Where(key => scheduledTaskNames != null && scheduledTaskNames.Contains(key.ID)).
                Select(key => new TaskTypeData { id = key.ID, name = key.Name, description = key.Description }).
                ToList();

            return taskTypesData;
        }

        public class TaskTypeData
        {
            public string id;
            public string name;
            public string description;
        }
    }

    /// <summary>
    /// Вспомогательный класс для формирования триггеров и задач.
    /// </summary>
    public class TriggerData
    {
        /// <summary>
        /// The trigger: the raw JSON object of the page, or the trigger itself (GetTasksData).
        /// </summary>
        public object Trigger;

        public string Type;
    }
}
