using System;
using System.ComponentModel;
using System.Reflection;

namespace Allabex.ApplicationUpdate.Mono.Core
{
    public static class TypeDescriptionHelper
    {
        /// <summary>
        /// The text of the enum value's [Description], or its name when it has none.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            if (field == null)
                return value.ToString();
            var attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute != null ? attribute.Description : value.ToString();
        }
    }
}
