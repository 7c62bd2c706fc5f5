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
    }
}
