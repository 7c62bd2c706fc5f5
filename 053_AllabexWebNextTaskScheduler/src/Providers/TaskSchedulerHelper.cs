/*
 * Reads task metadata from the TaskSchedulerAttribute on task types that the injected
 * SchedulerTaskTypesProvider resolves by ID, and turns scheduler enums into display text. The
 * instance methods depend on that provider. The static methods use only their arguments, and
 * CorrectLinks rewrites links across a task tree in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Core.Tree;
using Allabex.Reflection;
using Allabex.TaskSchedulerService.Common.Tasks;
using Allabex.Utilities;
using Allabex.Utilities.Serialization;

namespace Allabex.WebNext.TaskScheduler.Providers
{
    /// <summary>
    /// Класс-адаптер для работы с планировщиком задач.
    /// </summary>
    public class TaskSchedulerHelper
    {
        #region Поля

        /// <summary>
        /// Поставщик типов задач планировщика.
        /// </summary>
        private readonly SchedulerTaskTypesProvider m_schedulerTaskTypesProvider;

        #endregion

        #region Конструкторы

        /// <summary>
        /// Инициализирует экземпляр <see cref="TaskSchedulerHelper"/>
        /// </summary>
        /// <param name="schedulerTaskTypesProvider">Поставщик типов задач.</param>
        public TaskSchedulerHelper(SchedulerTaskTypesProvider schedulerTaskTypesProvider)
        {
            // The provider is the only state the helper keeps; both instance lookups go through
            // it.
            m_schedulerTaskTypesProvider = schedulerTaskTypesProvider;
        }

        #endregion

        #region Методы

        /// <summary>
        /// Получить названия поддерживаемых триггеров для задачи.
        /// </summary>
        /// <param name="taskName">Название задачи.</param>
        /// <returns>Список названий поддерживаемых триггеров для задачи.</returns>
        internal List<string> GetSupportedTriggers(string taskName)
        {
            // An unknown task name yields an empty list, not an error.
            if (!m_schedulerTaskTypesProvider.TryGetTaskType(taskName, out Type taskType))
            {
                return new List<string>();
            }

            TaskSchedulerAttribute taskTypeInfo = TypeDescriptionHelper.GetAttribute<TaskSchedulerAttribute>(taskType, true);
            // A type without the attribute, or one marked as a system task, reports no supported
            // triggers.
            if (taskTypeInfo == null || taskTypeInfo.IsSystem)
            {
                return new List<string>();
            }

            Type[] allowableTypes = taskTypeInfo.SupportTriggerTypes;

            // Type.Name gives each trigger type's name without its namespace.
            return allowableTypes.ToList().Select(triggerType => triggerType.Name).ToList();
        }

        /// <summary>
        /// Получить тип настроек по коду задачи.
        /// </summary>
        /// <param name="taskId">Код задачи.</param>
        /// <returns>Тип настроек.</returns>
        internal Type GetSettingsTypeByTaskId(string taskId)
        {
            if (!m_schedulerTaskTypesProvider.TryGetTaskType(taskId, out Type taskType))
            {
                return null;
            }

            TaskSchedulerAttribute taskTypeInfo = TypeDescriptionHelper.GetAttribute<TaskSchedulerAttribute>(taskType, true);
            return taskTypeInfo?.CustomTaskType;
        }

        /// <summary>
        /// Получить описание триггеров.
        /// </summary>
        /// <param name="serializableArrayList">Десериализованный список триггеров.</param>
        /// <returns>Строковое представление триггеров.</returns>
        internal static string GetTriggersDescription(SerializableArrayList serializableArrayList)
        {
            // Descriptions are joined with no separator, and an empty list gives "". Cast throws
            // InvalidCastException if any item is not an ITrigger.
            return serializableArrayList.Cast<ITrigger>().Aggregate("", (current, trigger) => current + trigger.Description);
        }

        /// <summary>
        /// Получить строковое отображение результата последнего выполнения задачи.
        /// </summary>
        /// <param name="lastResult">Результат последнего выполнения задачи.</param>
        /// <returns>Строковое отображение результата последнего выполнения задачи.</returns>
        internal static string GetResultLastExecutionAsString(TaskResultType lastResult)
        {
            // Any result value not listed here, including one for a task that never ran, falls
            // through to the default text.
            switch (lastResult)
            {
                case TaskResultType.PerformedSuccess:
                    return "Выполнено успешно";

                case TaskResultType.PerformedFails:
                    return "Выполнено с ошибкой";

                case TaskResultType.Executing:
                    return "Выполняется";

                case TaskResultType.PerformedWithLimitation:
                    return "Выполнено с ограничениями";

                case TaskResultType.Terminated:
                    return "Остановлено";

                default:
                    return "Не выполнялась";
            }
        }

        /// <summary>
        /// Получить строковое отображение действия задачи.
        /// </summary>
        /// <param name="taskAction">Действие задачи.</param>
        /// <returns>Строковое отображение действия задачи.</returns>
        internal static string GetResultTaskActionAsString(TaskAction taskAction)
        {
            switch (taskAction)
            {
                case TaskAction.TaskStarted:
                    return "Задача запущена";

                case TaskAction.TaskCompleted:
                    return "Задача завершена";

                case TaskAction.LogedIn:
                    return "Вход в комплекс";

                case TaskAction.LogedOut:
                    return "Выход из комплекса";

                default:
                    // Unlike the result mapping, an unlisted action throws instead of falling back
                    // to a default, so EventsLogData fails on it.
                    throw new ArgumentOutOfRangeException(nameof(taskAction), taskAction, null);
            }
        }

        /// <summary>
        /// Поправляет ссылки на классы триггеров, которые указывают на старые ссылки на классы по задаче.
        /// Обновляет связь с классом триггера по задаче.
        /// </summary>
        /// <param name="tree">Дерево задач системы.</param>
        internal static void CorrectLinks(ITree<NodeData> tree)
        {
            // For each top-level task node, a new link is assigned, and then every top-level
            // node's triggers are scanned so that TaskExecutedTrigger entries keyed by the old
            // link are re-keyed to the new one while keeping the stored task name. For example, a
            // task with link 5 might get 900, and an entry {5: name} becomes {900: name}. Only
            // direct children of the tree are visited.
            tree.DirectChildren.Nodes.DoThanDispose(directChildrenNodes =>
            {
                foreach (INode<NodeData> treeNode in directChildrenNodes)
                {
                    if (!(treeNode.Data is TaskNodeData))
                    {
                        continue;
                    }

                    int oldLink = treeNode.Data.Link;

                    // The old link is saved first, and the new link is assigned before the inner
                    // pass, because that pass re-keys entries to treeNode.Data.Link.
                    treeNode.Data.Link = Utils.GetULink31();

                    tree.DirectChildren.Nodes.DoThanDispose(innerDirectChildrenNodes =>
                    {
                        foreach (INode<NodeData> innerTreeNode in innerDirectChildrenNodes)
                        {
                            // The inner pass reads triggers from every direct child, including the
                            // node being relinked and nodes that are not tasks.
                            foreach (object item in innerTreeNode.Data.Triggers)
                            {
                                if (!(item is TaskExecutedTrigger taskExecutedTrigger))
                                {
                                    continue;
                                }

                                TaskExecutedTriggerSettings taskExecutedTriggerSettings = (TaskExecutedTriggerSettings)(object)taskExecutedTrigger.Settings;

                                // Remove both drops the old key and returns the stored task name.
                                // Triggers that do not reference the old link are left unchanged.
                                if (!(taskExecutedTriggerSettings.Tasks.Remove(oldLink, out string taskName)))
                                {
                                    continue;
                                }

                                taskExecutedTriggerSettings.Tasks.Add(treeNode.Data.Link, taskName);
                            }
                        }
                    });
                }
            });
        }

        #endregion
    }
}
