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

        /// <summary>
        /// Whether <paramref name="type"/> derives (at any depth) from a type made of the generic type
        /// definition <paramref name="genericTypeDefinition"/>.
        /// </summary>
        public static bool IsSubclassOfGenericTypeDefinition(this Type type, Type genericTypeDefinition)
        {
            return FindGenericBase(genericTypeDefinition, type) != null;
        }

        /// <summary>
        /// The generic argument at <paramref name="index"/> of the type made of <paramref name="genericTypeDefinition"/>
        /// that <paramref name="type"/> derives from; null when it derives from none.
        /// </summary>
        public static Type GetGenericArgumentType(Type genericTypeDefinition, Type type, int index)
        {
            var genericBase = FindGenericBase(genericTypeDefinition, type);
            return genericBase == null ? null : genericBase.GetGenericArguments()[index];
        }

        private static Type FindGenericBase(Type genericTypeDefinition, Type type)
        {
            for (var current = type == null ? null : type.BaseType; current != null; current = current.BaseType)
            {
                if (current.IsGenericType && current.GetGenericTypeDefinition() == genericTypeDefinition)
                    return current;
            }
            return null;
        }

#if NETFRAMEWORK
        /// <summary>
        /// The image embedded in the assembly under the name (the resource's name without its extension,
        /// or that name's last dotted part); null when there is none.
        /// </summary>
        public static System.Drawing.Image LoadImage(Assembly assembly, string name)
        {
            foreach (string resource in assembly.GetManifestResourceNames())
            {
                int dot = resource.LastIndexOf('.');
                string withoutExtension = dot < 0 ? resource : resource.Substring(0, dot);
                if (withoutExtension != name && !withoutExtension.EndsWith("." + name, StringComparison.Ordinal))
                    continue;
                using (var stream = assembly.GetManifestResourceStream(resource))
                {
                    // Bitmap keeps reading its stream, so it gets a copy of its own.
                    var copy = new System.IO.MemoryStream();
                    stream.CopyTo(copy);
                    copy.Position = 0;
                    return System.Drawing.Image.FromStream(copy);
                }
            }
            return null;
        }
#endif
    }
}
