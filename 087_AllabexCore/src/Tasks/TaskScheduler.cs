using System.Collections.Generic;

namespace Allabex.Core.Tasks
{
    /// <summary>
    /// The scheduler of the user's tasks in this application: the names of the tasks the user
    /// scheduled, run through <see cref="TaskProvider"/>.
    /// </summary>
    public class TaskScheduler
    {
        private static TaskScheduler s_instance;

        private readonly List<string> m_userTasks = new List<string>();

        public static TaskScheduler Instance => s_instance ?? (s_instance = new TaskScheduler());

        /// <summary>
        /// Makes the scheduler of this application; <paramref name="startTimers"/> set, it also starts
        /// the timers of the tasks (a host without a user, e.g. a service, leaves them off).
        /// </summary>
        public static void LoadTasks(bool startTimers)
        {
            s_instance = new TaskScheduler { StartTimers = startTimers };
        }

        public bool StartTimers { get; private set; }

        /// <summary>
        /// Drops the user's tasks whose task no loaded assembly registered with <see cref="TaskProvider"/>.
        /// </summary>
        public void RemoveUnsupportedUserTasks()
        {
            m_userTasks.RemoveAll(name => !TaskProvider.Tasks.ContainsKey(name));
        }
    }
}
