using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Allabex.Core.DomainModels.TaskScheduler
{
    /// <summary>
    /// The application's side of the task scheduler: the tasks it knows how to run.
    /// </summary>
    public class TaskScheduler
    {
        private readonly SchedulerTaskTypesProvider m_taskTypesProvider;

        public TaskScheduler(SchedulerTaskTypesProvider taskTypesProvider)
        {
            m_taskTypesProvider = taskTypesProvider;
        }

        /// <summary>
        /// Descriptions of the tasks of the application the scheduler can run.
        /// </summary>
        public List<TaskSchedulerAttribute> GetScheduledTasks()
        {
            return m_taskTypesProvider.TaskTypes.Values
                .Select(type => type.GetCustomAttribute<TaskSchedulerAttribute>(true))
                .ToList();
        }
    }
}
