using System.Collections.Generic;
using System.Linq;

namespace Allabex.Core.DomainControllers.Tasks
{
    /// <summary>
    /// The registered objects of the modules that checks the integrity of the database the application works with, in the order of their priority (lower
    /// first; the same priority keeps the order of registration).
    /// </summary>
    public static class DataIntegrityChechers
    {
        private static readonly List<KeyValuePair<int, IDataIntegrityChecher>> s_items = new List<KeyValuePair<int, IDataIntegrityChecher>>();

        public static void RegisterDataIntegrityChecher(IDataIntegrityChecher item, int priority)
        {
            lock (s_items)
                s_items.Add(new KeyValuePair<int, IDataIntegrityChecher>(priority, item));
        }

        /// <summary>
        /// The registered objects by priority.
        /// </summary>
        public static IList<IDataIntegrityChecher> Items
        {
            get
            {
                lock (s_items)
                    return s_items.OrderBy(item => item.Key).Select(item => item.Value).ToList();
            }
        }
    }
}
