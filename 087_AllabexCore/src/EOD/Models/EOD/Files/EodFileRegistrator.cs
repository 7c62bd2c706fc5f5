using System;
using System.Collections.Generic;
using System.Reflection;

namespace Allabex.Core.EOD.Models.EOD.Files
{
    /// <summary>
    /// The file formats of the electronic document exchange the application reads and writes.
    /// </summary>
    public static class EodFileRegistrator
    {
        private static readonly List<Type> s_files = new List<Type>();

        /// <summary>
        /// Registers the file formats of <paramref name="assembly"/> (the classes derived from
        /// <see cref="EODFile"/>), each once.
        /// </summary>
        public static void Register(Assembly assembly)
        {
            lock (s_files)
            {
                foreach (var type in assembly.GetTypes())
                {
                    if (type.IsClass && !type.IsAbstract && typeof(EODFile).IsAssignableFrom(type) && !s_files.Contains(type))
                        s_files.Add(type);
                }
            }
        }
    }
}
