/*
 * A flat transfer object carries a task's fields to and from JSON. ToNodeData rebuilds the domain
 * TaskNodeData: it rebuilds each trigger through GetTriggerInstance from its "Type" property, and
 * it converts settings to the type the helper resolves from the task type. For scheduled triggers,
 * the schedule is read again from the raw JSON into a concrete schedule class chosen by
 * ScheduleType and Occurs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Core.Exceptions;
using Allabex.TaskSchedulerService.Common.Tasks;
using Allabex.Utilities;
using Allabex.Utilities.Serialization;
using Allabex.WorkScheduler;
using Allabex.WorkScheduler.RecurringSchedule;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.TaskScheduler.Models
{
	public static class TasksNodeData
	{
		public class TaskData
		{
			public int link;
			public bool allowManualLaunch;
			public int parentLink;
			public string name;
			public string description;
			public bool active;
			public List<string> triggersName;
			public string triggersDescription;
			public DateTime? nextTime;
			public DateTime? lastTime;
			public string lastResult;
			public string type;
			/// <summary>
			/// Keeps the text after the last dot of the runtime type name of settings["settings"],
			/// for example "A.B.DailySettings" becomes "DailySettings". It throws if that key is
			/// missing.
			/// </summary>
			public string settingsType => settings["settings"].GetType().ToString().Split('.').Last();
			public SerializableArrayList triggers;
			public Dictionary<string, object> settings;
			public List<string> supportedTriggerTypes;

			public TaskNodeData ToNodeData(Providers.TaskSchedulerHelper taskSchedulerHelper)
			{
				// Each element must be a JObject, or the cast throws.
				var triggers = this.triggers.Cast<JObject>().Select(trigger => GetTriggerInstance(trigger)).ToList();

				// Round-trips the dictionary through JSON to convert it into the resolved settings
				// type. TypeNameHandling.None means type names embedded in the JSON are ignored.
				var settings = (ICustomTaskSettings)JsonConvert.DeserializeObject(
					JsonConvert.SerializeObject(this.settings), taskSchedulerHelper.GetSettingsTypeByTaskId(type)!,
					new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });

				return new TaskNodeData(type, name, description, triggers, new List<ITrigger>())
				{
					ParentLink = parentLink,
					Enabled = active,
					Link = link,
					TaskSettings = settings,
					AllowPerformTask = allowManualLaunch
				};
			}

			public static ITrigger GetTriggerInstance(JObject trigger)
			{
				// A trigger without a "Type" property is rejected with a SoftException.
				var type = trigger.GetValue("Type")?.ToString();
				if (type is null)
				{
					throw new SoftException(LocalizableResources.TaskData_GetTriggerInstance_Не_указан_тип_триггера);
				}

				// Type.GetType needs an assembly-qualified name unless the type is in the calling
				// assembly or the core library. Unresolved types and types that are not ITrigger
				// are rejected.
				var typeToDeserialize = Type.GetType(type);
				if (typeToDeserialize is null || !typeof(ITrigger).IsAssignableFrom(typeToDeserialize))
				{
					throw new SoftException(
						string.Format(LocalizableResources.TaskData_GetTriggerInstance_Ошибка_при_определении_триггера_с_типом__0_,
							type));
				}

				var baseTrigger = (ITrigger?)JsonConvert.DeserializeObject(trigger.ToString(), typeToDeserialize, new JsonSerializerSettings{TypeNameHandling = TypeNameHandling.None});

				// The Schedule is rebuilt from SerializableSettings.Object.Schedule in the raw
				// JSON: as a OneTimeSchedule, or for recurring schedules as a Daily, Weekly or
				// Monthly schedule chosen by "Occurs".
				if (typeToDeserialize == typeof(ScheduledTrigger))
				{
					var scheduledTrigger = baseTrigger as ScheduledTrigger;
					var settings = scheduledTrigger!.SerializableSettings.EnclosedObject as ScheduledTriggerSettings;
					var scheduleType = settings?.Schedule.ScheduleType;
					var trigSchedule = trigger.GetValue("SerializableSettings")?["Object"]?["Schedule"];
					if (scheduleType == ScheduleType.OneTime)
					{
						settings!.Schedule = trigSchedule?.ToObject<OneTimeSchedule>();
					}
					else if (scheduleType == ScheduleType.Recurring)
					{
						var frequencyUnit = trigSchedule?["Occurs"].ToObject<FrequencyUnit>();
						settings!.Schedule = frequencyUnit switch
						{
							FrequencyUnit.Daily => trigSchedule?.ToObject<DailySchedule>(),
							FrequencyUnit.Weekly => trigSchedule?.ToObject<WeeklySchedule>(),
							FrequencyUnit.Monthly => trigSchedule?.ToObject<MonthlySchedule>(),
							_ => null
						};
						// An unrecognised Occurs value leaves Schedule null and ends in this
						// exception.
						if (settings.Schedule is null)
						{
							throw new SoftException(LocalizableResources.TaskData_GetTriggerInstance_Ошибка_при_определении_типа_повторяющегося_расписания);
						}
					}
				}

				// Triggers of other types are returned exactly as deserialized.
				return baseTrigger;
			}
		}
	}
}
