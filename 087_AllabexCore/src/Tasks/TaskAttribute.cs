using System;

namespace Allabex.Core.Tasks
{
    /// <summary>
    /// Marks a method as a task of the application, run by its identifier through
    /// <see cref="TaskProvider"/>; on a start-up module's method it names the plug-in the module starts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public class TaskAttribute : Attribute
    {
        public TaskAttribute(string id)
            : this(id, id)
        {
        }

        public TaskAttribute(string id, string name)
        {
            ID = id;
            Name = name;
        }

        /// <summary>
        /// Identifier of the task.
        /// </summary>
        /// <summary>
        /// A task bound to the command codes <paramref name="commands"/> as well as to its id.
        /// </summary>
        public TaskAttribute(string id, string[] commands)
            : this(id, id)
        {
            Commands = commands;
        }

        /// <summary>
        /// A task with its description (it does not start again while it runs).
        /// </summary>
        public TaskAttribute(string id, string name, string description)
            : this(id, name, description, false)
        {
        }

        /// <summary>
        /// A task with its description; <paramref name="isReentrant"/>: it may start again while it runs.
        /// </summary>
        public TaskAttribute(string id, string name, string description, bool isReentrant)
            : this(id, name)
        {
            Description = description;
            IsReentrant = isReentrant;
        }

        /// <summary>
        /// Description of the task; null for none.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The task may start again while it runs.
        /// </summary>
        public bool IsReentrant { get; private set; }

        /// <summary>
        /// The task is run with the parameters of its caller only (not from a menu on its own).
        /// </summary>
        public bool RequireParameters { get; set; }

        /// <summary>
        /// The task is run from a widget of the screen, which it needs.
        /// </summary>
        public bool RequireWidget { get; set; }

        /// <summary>
        /// Command codes that run the task besides its id; null for none.
        /// </summary>
        public string[] Commands { get; private set; }

        /// <summary>
        /// Names of the plug-ins the task stands for: they run it as its command codes do.
        /// </summary>
        public string[] ImplementedPlugins
        {
            get { return Commands; }
            set { Commands = value; }
        }

        public string ID { get; private set; }

        /// <summary>
        /// Name of the task shown to the user.
        /// </summary>
        public string Name { get; private set; }
    }
}
