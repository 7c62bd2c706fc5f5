/*
 * Looks up scheduler task types through the injected provider and reads their
 * TaskSchedulerAttribute to report a task's supported trigger names and its settings type. Static
 * members turn triggers, last results and task actions into display text. CorrectLinks gives task
 * nodes in a tree new links and moves any TaskExecutedTrigger references from each old link to the
 * new one, so dependencies between tasks survive the relinking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainObjects;
using Allabex.Core.Tree;
using Allabex.DbClient;
using Allabex.Reflection;
using Allabex.TaskSchedulerService.Common.Tasks;
using Allabex.Utilities;
using Allabex.Utilities.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.TaskScheduler.Models.Providers
{
	public class TaskSchedulerHelper
	{
		private readonly SchedulerTaskTypesProvider m_schedulerTaskTypesProvider;

		public TaskSchedulerHelper(SchedulerTaskTypesProvider schedulerTaskTypesProvider)
		{
			m_schedulerTaskTypesProvider = schedulerTaskTypesProvider;
		}

		/// <summary>
		/// Returns an empty list when the name is unknown, the type has no TaskSchedulerAttribute,
		/// or the attribute marks the task as system. Otherwise it returns the Name of each
		/// supported trigger type.
		/// </summary>
		internal List<string> GetSupportedTriggers(string taskName)
		{
			if (!m_schedulerTaskTypesProvider.TryGetTaskType(taskName, out var taskType))
			{
				return new List<string>();
			}
			var attribute = TypeDescriptionHelper.GetAttribute<TaskSchedulerAttribute>(taskType, true);
			if (attribute == null || attribute.IsSystem)
			{
				return new List<string>();
			}

			var triggerTypes = attribute.SupportTriggerTypes;
			return triggerTypes.ToList().Select(triggerType => triggerType.Name).ToList();
		}

		/// <summary>
		/// Returns null for an unknown id or a missing attribute; ToNodeData passes this result
		/// straight to the deserializer.
		/// </summary>
		internal Type? GetSettingsTypeByTaskId(string taskId)
		{
			if (!m_schedulerTaskTypesProvider.TryGetTaskType(taskId, out var taskType))
			{
				return null;
			}
			var attribute = TypeDescriptionHelper.GetAttribute<TaskSchedulerAttribute>(taskType, true);
			return attribute?.CustomTaskType;
		}

		internal static string GetTriggersDescription(SerializableArrayList serializableArrayList)
		{
			// Concatenates descriptions with no separator, so an empty list gives an empty string.
			return serializableArrayList.Cast<ITrigger>().Aggregate(string.Empty, (current, trigger) => current + trigger.Description);
		}

		/// <summary>
		/// Values not listed fall back to the same text as None.
		/// </summary>
		internal static string GetResultLastExecutionAsString(TaskResultType lastResult) => lastResult switch
		{
			TaskResultType.None => "Не выполнялась",
			TaskResultType.Success => "Выполнено успешно",
			TaskResultType.Fail => "Выполнено с ошибкой",
			TaskResultType.Executes => "Выполняется",
			TaskResultType.SuccessWithLimitations => "Выполнено с ограничениями",
			TaskResultType.Stopped => "Остановлено",
			_ => "Не выполнялась"
		};

		/// <summary>
		/// Unlike the last-result mapping, any value not listed throws.
		/// </summary>
		internal static string GetResultTaskActionAsString(TaskAction taskAction) => taskAction switch
		{
			TaskAction.TaskStarted => "Задача запущена",
			TaskAction.TaskStopped => "Задача завершена",
			TaskAction.EntryInComplex => "Вход в комплекс",
			TaskAction.ExitFromComplex => "Выход из комплекса",
			_ => throw new ArgumentOutOfRangeException(nameof(taskAction), taskAction, null)
		};

		/// <summary>
		/// For each direct child holding a TaskNodeData, assigns a fresh link and then scans all
		/// direct children, including that node, for TaskExecutedTrigger entries keyed by the old
		/// link. Example: task A moves from link 5 to link 12, so task B's Tasks {5: "A"} becomes
		/// {12: "A"}.
		/// </summary>
		internal static void CorrectLinks(ITree<NodeData> tree)
		{
			tree.DirectChildren.Nodes.DoThanDispose(directChildrenNodes =>
			{
				foreach (var treeNode in directChildrenNodes)
				{
					if (!(treeNode.Data is TaskNodeData taskNodeData))
						continue;

					var oldLink = treeNode.Data.Link;

					treeNode.Data.Link = Utils.GetULink31();

					tree.DirectChildren.Nodes.DoThanDispose(innerDirectChildrenNodes =>
					{
						foreach (var node in innerDirectChildrenNodes)
						{
							foreach (var trigger in node.Data.Triggers)
							{
								if (!(trigger is Allabex.Core.DomainModels.Triggers.TaskExecutedTrigger currentTrigger))
									continue;

								var setting = (TaskExecutedTriggerSettings)currentTrigger.Settings;
								// Triggers that do not reference the old link are left unchanged;
								// the removed description is re-added under the new key.
								if (!setting.Tasks.Remove(oldLink, out var description))
									continue;

								setting.Tasks.Add(treeNode.Data.Link, description);
							}
						}
					});
				}
			});
		}
	}
}
