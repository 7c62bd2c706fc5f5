using System.Collections.Generic;
using System.Reflection;

namespace Allabex.Core.EOD.DomainControllers.Presenters
{
    /// <summary>
    /// The assemblies the brick presenters (the steps of an EOD import) are looked up in.
    /// </summary>
    public static class BrickPresenterProvider
    {
        private static readonly List<Assembly> s_assemblies = new List<Assembly>();

        public static void RegisterBrickPresenters(Assembly assembly)
        {
            lock (s_assemblies)
            {
                if (!s_assemblies.Contains(assembly))
                    s_assemblies.Add(assembly);
            }
        }
    }
}
