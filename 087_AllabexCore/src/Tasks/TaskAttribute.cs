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
        public string ID { get; private set; }

        /// <summary>
        /// Name of the task shown to the user.
        /// </summary>
        public string Name { get; private set; }
    }
}
