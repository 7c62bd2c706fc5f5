using System.Collections.Generic;
using System.Linq;

namespace Allabex.Core.DomainControllers.Tasks
{
    /// <summary>
    /// The registered domain tasks the modules run when the application server loads, in the order of their priority (lower
    /// first; the same priority keeps the order of registration).
    /// </summary>
    public static class ServerLoadDomainTasks
    {
        private static readonly List<KeyValuePair<int, IServerLoadDomainTasks>> s_items = new List<KeyValuePair<int, IServerLoadDomainTasks>>();

        public static void RegisterServerLoadDomainTasks(IServerLoadDomainTasks item, int priority)
        {
            lock (s_items)
                s_items.Add(new KeyValuePair<int, IServerLoadDomainTasks>(priority, item));
        }

        /// <summary>
        /// The registered objects by priority.
        /// </summary>
        public static IList<IServerLoadDomainTasks> Items
        {
            get
            {
                lock (s_items)
                    return s_items.OrderBy(item => item.Key).Select(item => item.Value).ToList();
            }
        }
    }
}
