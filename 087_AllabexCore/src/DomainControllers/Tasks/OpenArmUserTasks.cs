using System.Collections.Generic;
using System.Linq;

namespace Allabex.Core.DomainControllers.Tasks
{
    /// <summary>
    /// The registered tasks the modules run when a user's workstation (ARM) opens, in the order of their priority (lower
    /// first; the same priority keeps the order of registration).
    /// </summary>
    public static class OpenArmUserTasks
    {
        private static readonly List<KeyValuePair<int, IOpenArmUserTask>> s_items = new List<KeyValuePair<int, IOpenArmUserTask>>();

        public static void RegisterOpenArmUserTask(IOpenArmUserTask item, int priority)
        {
            lock (s_items)
                s_items.Add(new KeyValuePair<int, IOpenArmUserTask>(priority, item));
        }

        /// <summary>
        /// The registered objects by priority.
        /// </summary>
        public static IList<IOpenArmUserTask> Items
        {
            get
            {
                lock (s_items)
                    return s_items.OrderBy(item => item.Key).Select(item => item.Value).ToList();
            }
        }
    }
}
