using System.Collections.Generic;
using System.Reflection;

namespace Allabex.Core.EOD.DomainControllers.Models
{
    /// <summary>
    /// The assemblies the models of the exchange formats (by format id) are looked up in.
    /// </summary>
    public static class FormatIdModelProvider
    {
        private static readonly List<Assembly> s_assemblies = new List<Assembly>();

        public static void Register(Assembly assembly)
        {
            lock (s_assemblies)
            {
                if (!s_assemblies.Contains(assembly))
                    s_assemblies.Add(assembly);
            }
        }
    }
}
