using System;

namespace Allabex.Core.Tasks
{
    /// <summary>
    /// Marks a method as a task the task scheduler runs: its code, name and description, the kinds
    /// of trigger that may start it, the class that presents its settings, whether it runs as a
    /// service, and the keys (aliases) of the arguments it may be started by.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class TaskSchedulerAttribute : TaskAttribute
    {
        public TaskSchedulerAttribute(string id, string name, string description, Type[] supportTriggerTypes, params string[] aliases)
            : this(id, name, description, supportTriggerTypes, null, false, aliases)
        {
        }

        public TaskSchedulerAttribute(string id, string name, string description, Type[] supportTriggerTypes, Type customTaskType, params string[] aliases)
            : this(id, name, description, supportTriggerTypes, customTaskType, false, aliases)
        {
        }

        public TaskSchedulerAttribute(string id, string name, string description, Type[] supportTriggerTypes, Type customTaskType, bool supportService,
            params string[] aliases)
            : base(id, name, description, false)
        {
            SupportTriggerTypes = supportTriggerTypes ?? Type.EmptyTypes;
            CustomTaskType = customTaskType;
            SupportService = supportService;
            Aliases = aliases ?? new string[0];
        }

        /// <summary>Classes of the triggers that may start the task.</summary>
        public Type[] SupportTriggerTypes { get; private set; }

        /// <summary>Class that presents the task's settings; null when the task has none.</summary>
        public Type CustomTaskType { get; private set; }

        /// <summary>The task may run as a service.</summary>
        public bool SupportService { get; private set; }

        /// <summary>Keys of the arguments the task may be started by.</summary>
        public string[] Aliases { get; private set; }

        /// <summary>Shown in the tree of tasks.</summary>
        public bool Visible { get; set; } = true;
    }
}
