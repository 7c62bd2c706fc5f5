using System;

namespace Allabex.WCF.Common
{
    public static class EnumExtensions
    {
        /// <summary>
        /// True when every bit of the flag is set in the value.
        /// </summary>
        public static bool Has<T>(this Enum value, T flag)
        {
            long bits = Convert.ToInt64(flag);
            return (Convert.ToInt64(value) & bits) == bits;
        }

        /// <summary>
        /// The value with the flag's bits set.
        /// </summary>
        public static T Add<T>(this Enum value, T flag)
        {
            return (T)Enum.ToObject(typeof(T), Convert.ToInt64(value) | Convert.ToInt64(flag));
        }
    }
}
