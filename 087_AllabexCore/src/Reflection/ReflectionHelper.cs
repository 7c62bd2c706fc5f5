using System;
using System.ComponentModel;
using System.Reflection;

namespace Allabex.Core.Reflection
{
    /// <summary>
    /// Setting members of an object by name.
    /// </summary>
    public static class ReflectionHelper
    {
        /// <summary>
        /// Sets the public instance property of the name (in any case); a text value is converted by the
        /// type converter of the property's type (enum names, "10, 20" sizes, font and colour names...).
        /// </summary>
        public static void SetPropertyValue(object instance, string propertyName, object value)
        {
            var property = instance.GetType().GetProperty(propertyName,
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property == null)
                throw new MissingMemberException(instance.GetType().FullName, propertyName);

            var text = value as string;
            if (text != null && property.PropertyType != typeof(string))
                value = TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(text);

            property.SetValue(instance, value, null);
        }
    }
}
