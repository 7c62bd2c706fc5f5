using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Allabex.Core.Utils
{
    /// <summary>
    /// Descriptions and attributes of enum values.
    /// </summary>
    public static class EnumUtils
    {
        /// <summary>
        /// The <see cref="DescriptionAttribute"/> text of the value; its name when it has none.
        /// </summary>
        public static string GetEnumDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field == null ? null : field.GetCustomAttribute<DescriptionAttribute>();
            return attribute == null ? value.ToString() : attribute.Description;
        }

        /// <summary>
        /// Each value of <typeparamref name="TEnum"/> with its attribute <typeparamref name="TAttribute"/>
        /// (null when it has none).
        /// </summary>
        public static TAttribute GetEnumAttribute<TAttribute>(Enum value) where TAttribute : Attribute
        {
            var field = value.GetType().GetField(value.ToString());
            return field == null ? null : field.GetCustomAttribute<TAttribute>();
        }

        /// <summary>
        /// Each value of <typeparamref name="TEnum"/> with its attribute <typeparamref name="TAttribute"/>
        /// (null when it has none).
        /// </summary>
        public static IEnumerable<KeyValuePair<TEnum, TAttribute>> GetEnumAttributes<TEnum, TAttribute>() where TAttribute : Attribute
        {
            return typeof(TEnum).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(f => new KeyValuePair<TEnum, TAttribute>((TEnum)f.GetValue(null), f.GetCustomAttribute<TAttribute>()));
        }
    }
}
