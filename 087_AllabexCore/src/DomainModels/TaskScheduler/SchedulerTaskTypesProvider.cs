using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Allabex.Core.DomainModels.TaskScheduler
{
    /// <summary>
    /// The task classes of the application: the classes marked with <see cref="TaskSchedulerAttribute"/>
    /// in the assemblies loaded into the process, by task code.
    /// </summary>
    public class SchedulerTaskTypesProvider
    {
        private readonly Lazy<Dictionary<string, Type>> m_types = new Lazy<Dictionary<string, Type>>(FindTypes);

        public SchedulerTaskTypesProvider()
        {
        }

        /// <summary>
        /// Also the task classes of <paramref name="taskAssemblies"/>, assembly files by their path or their name in the
        /// application's folder (their dependencies are read beside them): they are loaded and the classes listed at
        /// once, so the classes of the tasks' settings are known before a task is read.
        /// </summary>
        public SchedulerTaskTypesProvider(IEnumerable<string> taskAssemblies)
        {
            foreach (var file in taskAssemblies ?? Enumerable.Empty<string>())
                Assembly.LoadFrom(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file));
            _ = m_types.Value;
        }

        /// <summary>
        /// The class of the task with this code.
        /// </summary>
        public bool TryGetTaskType(string taskId, out Type taskType)
        {
            taskType = null;
            return taskId != null && m_types.Value.TryGetValue(taskId, out taskType);
        }

        /// <summary>
        /// The task classes by code.
        /// </summary>
        public IReadOnlyDictionary<string, Type> TaskTypes => m_types.Value;

        private static Dictionary<string, Type> FindTypes()
        {
            var types = new Dictionary<string, Type>();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(assembly => !assembly.IsDynamic))
            {
                Type[] assemblyTypes;
                try
                {
                    assemblyTypes = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    assemblyTypes = e.Types.Where(type => type != null).ToArray();
                }

                foreach (var type in assemblyTypes)
                {
                    var attribute = type.GetCustomAttribute<TaskSchedulerAttribute>(true);
                    if (attribute?.ID != null && !types.ContainsKey(attribute.ID))
                        types.Add(attribute.ID, type);
                }
            }
            return types;
        }
    }
}
