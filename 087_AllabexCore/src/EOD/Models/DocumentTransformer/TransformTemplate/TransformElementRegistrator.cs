using System;
using System.Collections.Generic;
using System.Reflection;

namespace Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate
{
    /// <summary>
    /// The element classes of the document transform templates, by their class names.
    /// </summary>
    public static class TransformElementRegistrator
    {
        private static readonly Dictionary<string, Type> s_elements = new Dictionary<string, Type>();

        /// <summary>
        /// Registers the transform elements of <paramref name="assembly"/> (the classes derived
        /// from <see cref="TransformElement"/>); an element of the same name registered before is
        /// replaced.
        /// </summary>
        public static void Register(Assembly assembly)
        {
            lock (s_elements)
            {
                foreach (var type in assembly.GetTypes())
                {
                    if (type.IsClass && !type.IsAbstract && typeof(TransformElement).IsAssignableFrom(type))
                        s_elements[type.Name] = type;
                }
            }
        }
    }
}
