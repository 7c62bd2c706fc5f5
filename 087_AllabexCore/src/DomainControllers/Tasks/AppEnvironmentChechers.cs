using System.Collections.Generic;
using System.Linq;

namespace Allabex.Core.DomainControllers.Tasks
{
    /// <summary>
    /// The registered objects of the modules that checks that the modules of the application can work in its environment (run after login), in the order of their priority (lower
    /// first; the same priority keeps the order of registration).
    /// </summary>
    public static class AppEnvironmentChechers
    {
        private static readonly List<KeyValuePair<int, IAppEnvironmentChecher>> s_items = new List<KeyValuePair<int, IAppEnvironmentChecher>>();

        public static void RegisterAppEnvironmentChecher(IAppEnvironmentChecher item, int priority)
        {
            lock (s_items)
                s_items.Add(new KeyValuePair<int, IAppEnvironmentChecher>(priority, item));
        }

        /// <summary>
        /// The registered objects by priority.
        /// </summary>
        public static IList<IAppEnvironmentChecher> Items
        {
            get
            {
                lock (s_items)
                    return s_items.OrderBy(item => item.Key).Select(item => item.Value).ToList();
            }
        }
    }
}
