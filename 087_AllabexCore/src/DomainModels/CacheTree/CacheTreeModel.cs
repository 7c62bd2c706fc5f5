using System;
using System.Collections.Generic;
using System.Reflection;

namespace Allabex.Core.DomainModels.CacheTree
{
    /// <summary>
    /// The kinds of cached outcomes the cache tree shows: the string constants of the outcome
    /// constant classes the modules initialise it with (the constant's value is the outcome code,
    /// its attributes describe it).
    /// </summary>
    public static class CacheTreeModel
    {
        private static readonly Dictionary<string, FieldInfo> s_outcomes = new Dictionary<string, FieldInfo>();

        /// <summary>
        /// Adds the public string constants of <paramref name="constantsType"/> and of its base
        /// classes, by their values; a later class's constant replaces an earlier one of the same
        /// code.
        /// </summary>
        public static void Initialize(Type constantsType)
        {
            lock (s_outcomes)
            {
                foreach (var field in constantsType.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
                {
                    if (field.IsLiteral && field.FieldType == typeof(string))
                        s_outcomes[(string)field.GetRawConstantValue()] = field;
                }
            }
        }
    }
}
