/*
 * Keeps one shared type-to-object resolver delegate that callers register, then use to get
 * instances by type.
 */
using System;

namespace Allabex.SMU.DomainObjects
{
    public static class DiHelper
    {
        static private Func<Type, object> _resolve;

        public static void RegisterResolve(Func<Type, object> resolve)
        {
            // A later call replaces the earlier resolver.
            _resolve = resolve;
        }

        public static T Resolve<T>()
        {
            // Register first; with no resolver set, this call throws NullReferenceException.
            return (T)_resolve(typeof(T));
        }
    }
}
