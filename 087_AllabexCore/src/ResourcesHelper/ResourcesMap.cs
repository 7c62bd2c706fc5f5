using System;
using System.Reflection;

namespace Allabex.Core.ResourcesHelper
{
    /// <summary>
    /// The resources of the application: the assembly its images, texts and files are read from.
    /// </summary>
    public static class ResourcesMap
    {
        /// <summary>
        /// The resources assembly given to <see cref="Initialize"/>.
        /// </summary>
        public static Assembly Assembly { get; private set; }

        public static void Initialize(Assembly resourcesAssembly)
        {
            if (resourcesAssembly == null)
                throw new ArgumentNullException("resourcesAssembly");
            Assembly = resourcesAssembly;
        }
    }
}
