using System;

namespace Allabex.Core
{
    /// <summary>
    /// Static access to the dependency container for code that is not built by it: the host
    /// registers how to resolve a type once the container is built.
    /// </summary>
    public static class DiHelper
    {
        private static Func<Type, object> s_resolve;

        /// <summary>
        /// Sets the function that resolves a type; a later call replaces the earlier one.
        /// </summary>
        public static void RegisterResolve(Func<Type, object> resolve)
        {
            s_resolve = resolve;
        }

        /// <summary>
        /// Resolves the type through the registered function; throws InvalidOperationException
        /// when none is registered yet.
        /// </summary>
        public static object Resolve(Type type)
        {
            var resolve = s_resolve ?? throw new InvalidOperationException("DiHelper: функция разрешения зависимостей не зарегистрирована.");
            return resolve(type);
        }

        public static T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }
    }
}
