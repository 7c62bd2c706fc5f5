using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;

namespace Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate
{
    /// <summary>
    /// An element of a transform template. Its child elements are made into the element classes
    /// registered for their XML names (<see cref="NameSpaceAttribute"/>), the rest stay plain
    /// containers.
    /// </summary>
    public class TransformXContainer : XElement
    {
        private static readonly Dictionary<XName, ConstructorInfo> s_elements = new Dictionary<XName, ConstructorInfo>();

        public TransformXContainer(XElement element)
            : base(element.Name)
        {
            Add(element.Attributes());
            foreach (var node in element.Nodes())
            {
                var child = node as XElement;
                Add(child != null ? Load(child) : node);
            }
        }

        /// <summary>
        /// Registers the element classes of <paramref name="assembly"/> (derived from
        /// <see cref="TransformXContainer"/> and marked with <see cref="NameSpaceAttribute"/>);
        /// a class registered before under the same name is replaced.
        /// </summary>
        public static void Register(Assembly assembly)
        {
            lock (s_elements)
            {
                foreach (var type in assembly.GetTypes())
                {
                    var attribute = type.GetCustomAttribute<NameSpaceAttribute>(false);
                    if (attribute == null || type.IsAbstract || !typeof(TransformXContainer).IsAssignableFrom(type))
                        continue;
                    var constructor = type.GetConstructor(new[] { typeof(XElement) });
                    if (constructor != null)
                        s_elements[XName.Get(attribute.Name, attribute.NameSpace)] = constructor;
                }
            }
        }

        /// <summary>
        /// Makes the template element for <paramref name="element"/>: an instance of the class
        /// registered for its name, else a plain container.
        /// </summary>
        public static TransformXContainer Load(XElement element)
        {
            ConstructorInfo constructor;
            lock (s_elements)
            {
                s_elements.TryGetValue(element.Name, out constructor);
            }
            if (constructor == null)
                return new TransformXContainer(element);
            try
            {
                return (TransformXContainer)constructor.Invoke(new object[] { element });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
        }
    }
}
