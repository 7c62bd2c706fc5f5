using System;
using System.Collections.Generic;

namespace Allabex.SMU.Utils.Extensions
{
    /// <summary>
    /// Helpers for flag enums.
    /// </summary>
    public static class EnumExtension
    {
        /// <summary>
        /// Whether all bits of the flag are set in the value.
        /// </summary>
        public static bool IsFlagSet<T>(this T value, T flag) where T : struct, Enum
        {
            var bits = Convert.ToUInt64(flag);
            return (Convert.ToUInt64(value) & bits) == bits;
        }

        /// <summary>
        /// The value with the bits of the flags set (set = true) or cleared (set = false).
        /// </summary>
        public static T SetFlags<T>(this T value, T flags, bool set) where T : struct, Enum
        {
            var current = Convert.ToUInt64(value);
            var bits = Convert.ToUInt64(flags);
            return (T)Enum.ToObject(typeof(T), set ? current | bits : current & ~bits);
        }

        /// <summary>
        /// The non-zero members of T whose bits are all set in the value.
        /// </summary>
        public static IEnumerable<T> GetFlags<T>(this Enum value) where T : struct, Enum
        {
            var current = Convert.ToUInt64(value);
            foreach (T flag in Enum.GetValues(typeof(T)))
            {
                var bits = Convert.ToUInt64(flag);
                if (bits != 0 && (current & bits) == bits)
                    yield return flag;
            }
        }

        /// <summary>
        /// The member name of the value, or its number when no member has it.
        /// </summary>
        public static string GetName(this Enum value)
        {
            return Enum.GetName(value.GetType(), value) ?? value.ToString();
        }

        /// <summary>
        /// The enum value named (or numbered) by the text; null when the text does not parse.
        /// </summary>
        public static T? TryParse<T>(this string value) where T : struct, Enum
        {
            T result;
            return Enum.TryParse(value, out result) ? result : null;
        }
    }
}
