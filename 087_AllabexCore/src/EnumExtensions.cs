using System;
using System.Linq;

namespace Allabex.Core
{
    /// <summary>
    /// Checks of flags enums.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// Whether the value has at least one of the flags.
        /// </summary>
        public static bool HasAnyFlags<T>(this T value, params T[] flags) where T : struct, Enum
        {
            return flags.Any(flag => value.HasFlag(flag));
        }
    }
}
