/*
 * Keeps one lazily built instance per type for the whole process, created with the type's
 * parameterless constructor on first request.
 */
using System;
using System.Collections.Concurrent;

namespace Allabex.SMU.Utils
{
    public static class Singleton
    {
        private static readonly ConcurrentDictionary<Type, Lazy<object>> Dictionary = new ConcurrentDictionary<Type, Lazy<object>>();

        public static T GetInstanse<T>() where T : class, new()
        {
            return (T)GetInstanse(typeof(T));
        }

        public static object GetInstanse(Type type)
        {
            // A racing thread's extra Lazy is dropped without being evaluated, so each type's
            // constructor runs once.
            return Dictionary.GetOrAdd(type, new Lazy<object>(() => Activator.CreateInstance(type))).Value;
        }
    }
}
