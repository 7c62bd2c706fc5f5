using System;
using System.Collections.Generic;

namespace Allabex.SMU.DomainControllers.Smev.Smev2
{
    /// <summary>
    /// The SMEV adapters of the kinds of applications, by object code.
    /// </summary>
    public static class Smev2AdapterManager
    {
        private static readonly Dictionary<string, ISmev2Adapter> s_adapters = new Dictionary<string, ISmev2Adapter>(StringComparer.OrdinalIgnoreCase);

        public static void RegisterSmev2Adapter(string objCode, ISmev2Adapter adapter)
        {
            lock (s_adapters)
                s_adapters[objCode] = adapter;
        }

        /// <summary>
        /// The adapter of the applications of <paramref name="objCode"/>; throws when none is registered.
        /// </summary>
        public static ISmev2Adapter GetSmev2Adapter(string objCode)
        {
            lock (s_adapters)
            {
                if (objCode != null && s_adapters.TryGetValue(objCode, out var adapter))
                    return adapter;
            }
            throw new InvalidOperationException($"Не найден адаптер СМЭВ для заявлений \"{objCode}\"");
        }
    }
}
