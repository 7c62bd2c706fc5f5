using System;
using System.Reflection;

namespace Allabex.Core.Tasks
{
    /// <summary>
    /// The tasks of the application: the methods marked with <see cref="TaskAttribute"/> in the
    /// registered assemblies, run by identifier.
    /// </summary>
    public class TaskProvider
    {
        private static readonly TaskCollection s_tasks = new TaskCollection();

        public static TaskCollection Tasks
        {
            get { return s_tasks; }
        }

        /// <summary>
        /// Registers the tasks of every type of the assemblies; a task registered again under the same
        /// identifier replaces the earlier one.
        /// </summary>
        public static void RegisterTasks(params Assembly[] assemblies)
        {
            foreach (var assembly in assemblies)
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = Array.FindAll(ex.Types, t => t != null);
                }
                foreach (var type in types)
                    RegisterTasks(type);
            }
        }

        /// <summary>
        /// Registers the tasks of the type.
        /// </summary>
        public static void RegisterTasks(Type type)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            foreach (var method in type.GetMethods(flags))
            {
                var attribute = (TaskAttribute)Attribute.GetCustomAttribute(method, typeof(TaskAttribute));
                if (attribute == null || method.IsAbstract)
                    continue;
                var task = new TaskInfo(attribute, method);
                lock (s_tasks)
                {
                    s_tasks[attribute.ID] = task;
                    // The command codes of the task run it too.
                    if (attribute.Commands != null)
                        foreach (var command in attribute.Commands)
                            s_tasks[command] = task;
                }
            }
        }

        /// <summary>
        /// Runs the task of the identifier with the arguments.
        /// </summary>
        public static object Execute(string taskName, params object[] arguments)
        {
            return s_tasks[taskName].Execute(arguments);
        }

        /// <summary>
        /// Runs the task of the identifier with the named arguments (see <see cref="TaskInfo.Execute(System.Collections.Generic.IDictionary{string, object})"/>).
        /// </summary>
        public static object Execute(string taskName, System.Collections.Generic.IDictionary<string, object> arguments)
        {
            return s_tasks[taskName].Execute(arguments);
        }
    }
}
