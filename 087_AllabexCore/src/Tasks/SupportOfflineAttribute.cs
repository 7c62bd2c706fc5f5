using System;

namespace Allabex.Core.Tasks
{
    /// <summary>
    /// Tells whether a task can run while the application works offline (with no server); the
    /// name is the task's name shown to the user when it cannot.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public class SupportOfflineAttribute : Attribute
    {
        public SupportOfflineAttribute(bool supported, string taskName)
        {
            Supported = supported;
            TaskName = taskName;
        }

        /// <summary>
        /// The task runs offline too.
        /// </summary>
        public bool Supported { get; private set; }

        /// <summary>
        /// Name of the task shown to the user.
        /// </summary>
        public string TaskName { get; private set; }
    }
}
