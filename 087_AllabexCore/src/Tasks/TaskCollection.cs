using System;
using System.Collections.Generic;

namespace Allabex.Core.Tasks
{
    /// <summary>
    /// The registered tasks by identifier.
    /// </summary>
    public class TaskCollection : Dictionary<string, TaskInfo>
    {
        public TaskCollection()
            : base(StringComparer.Ordinal)
        {
        }

        /// <summary>
        /// The task of the identifier; a missing identifier throws.
        /// </summary>
        public new TaskInfo this[string taskName]
        {
            get
            {
                TaskInfo task;
                if (!TryGetValue(taskName, out task))
                    throw new KeyNotFoundException(string.Format("Задача '{0}' не зарегистрирована", taskName));
                return task;
            }
            set { base[taskName] = value; }
        }
    }
}
