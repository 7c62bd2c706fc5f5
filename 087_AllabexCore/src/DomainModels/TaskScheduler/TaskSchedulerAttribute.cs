using System;

namespace Allabex.Core.DomainModels.TaskScheduler
{
    /// <summary>
    /// Marks a class as a task the task scheduler can run: its code, name and description, the kinds of
    /// trigger that may start it and the class of its settings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class TaskSchedulerAttribute : Attribute
    {
        public TaskSchedulerAttribute(string id, string name)
        {
            ID = id;
            Name = name;
        }

        /// <summary>
        /// A task with its description, the triggers that may start it and the class of its
        /// settings; the further flags as the task scheduler of the tasks provider has them.
        /// </summary>
        public TaskSchedulerAttribute(string taskIdentifier, string title, string description, Type[] supportTriggers, Type settingsType = null,
            bool supportService = false, Type manualSettingsType = null, bool isReentrant = false, bool isSystem = false,
            bool automationItem = false)
            : this(taskIdentifier, title)
        {
            Description = description;
            SupportTriggerTypes = supportTriggers ?? Type.EmptyTypes;
            CustomTaskType = settingsType;
            SupportService = supportService;
            ManualSettingsType = manualSettingsType;
            IsReentrant = isReentrant;
            IsSystem = isSystem;
            AutomationItem = automationItem;
        }

        /// <summary>
        /// A task with its description and the triggers that may start it, without settings of its
        /// own; <paramref name="isReentrant"/>: it may start again while it runs.
        /// </summary>
        public TaskSchedulerAttribute(string id, string name, string description, Type[] supportTriggerTypes, bool isReentrant)
            : this(id, name, description, supportTriggerTypes, null, false, null, isReentrant)
        {
        }

        /// <summary>
        /// A task with its description, the triggers that may start it and the class of its
        /// settings, as the tasks that name the arguments type, label, triggersSources and settingsT
        /// give them.
        /// </summary>
        public TaskSchedulerAttribute(string type, string label, string description, Type[] triggersSources, Type settingsT)
            : this(type, label)
        {
            Description = description;
            SupportTriggerTypes = triggersSources ?? Type.EmptyTypes;
            CustomTaskType = settingsT;
        }

        /// <summary>The task may run as a service.</summary>
        public bool SupportService { get; set; }

        /// <summary>Class of the settings given by hand (e.g. an address book), if any.</summary>
        public Type ManualSettingsType { get; set; }

        /// <summary>The task may start again while it runs.</summary>
        public bool IsReentrant { get; set; }

        /// <summary>Shown in the tree of tasks.</summary>
        public bool Visible { get; set; } = true;

        /// <summary>Code of the task.</summary>
        public string ID { get; }

        public string Name { get; }

        public string Description { get; set; }

        /// <summary>A system task: run by the scheduler itself, offers no triggers to the user.</summary>
        public bool IsSystem { get; set; }

        /// <summary>Classes of the triggers that may start the task.</summary>
        public Type[] SupportTriggerTypes { get; set; } = Type.EmptyTypes;

        /// <summary>Class of the task's own settings; null when the task has none.</summary>
        public Type CustomTaskType { get; set; }

        /// <summary>The task is an item of the automation (run by the scheduler's service).</summary>
        public bool AutomationItem { get; set; }
    }
}
