using System;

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
    }
}
