using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Allabex.Core.Addins;
using Mono.Addins;

namespace Allabex.Core.AddinManager
{
    /// <summary>
    /// The host side of the add-in system: starts Mono.Addins over the application's folder and
    /// hands out the extensions of the add-ins found there.
    /// </summary>
    public static class PlatformAddinManager
    {
        private static readonly object s_lock = new object();
        private static List<StartupExtension> s_startupExtensions;

        /// <summary>
        /// Starts the add-in manager once: the add-in registry is kept in <paramref name="configDirectory"/>
        /// and the add-ins are looked for in <paramref name="addinsDirectory"/>.
        /// </summary>
        public static void Initialize(string configDirectory, string addinsDirectory)
        {
            lock (s_lock)
            {
                if (Mono.Addins.AddinManager.IsInitialized)
                    return;
                Directory.CreateDirectory(configDirectory);
                Mono.Addins.AddinManager.Initialize(configDirectory, addinsDirectory);
                Mono.Addins.AddinManager.Registry.Update(null);
            }
        }

        public static bool IsInitialized
        {
            get { return Mono.Addins.AddinManager.IsInitialized; }
        }

        /// <summary>
        /// The start-up modules of all enabled add-ins, made once and kept; each knows the add-in
        /// it comes from.
        /// </summary>
        public static IList<StartupExtension> StartupExtensions
        {
            get
            {
                lock (s_lock)
                {
                    if (s_startupExtensions == null)
                    {
                        var list = new List<StartupExtension>();
                        foreach (TypeExtensionNode node in Mono.Addins.AddinManager.GetExtensionNodes(typeof(StartupExtension)))
                        {
                            var extension = (StartupExtension)node.CreateInstance();
                            extension.AddinId = Addin.GetIdName(node.Addin.Id);
                            list.Add(extension);
                        }
                        s_startupExtensions = list;
                    }
                    return s_startupExtensions;
                }
            }
        }

        /// <summary>
        /// The extension objects of type <typeparamref name="T"/> of all enabled add-ins.
        /// </summary>
        public static IEnumerable<T> GetActiveExtensions<T>()
        {
            if (!Mono.Addins.AddinManager.IsInitialized)
                return Enumerable.Empty<T>();
            return Mono.Addins.AddinManager.GetExtensionObjects(typeof(T), true).Cast<T>();
        }
    }
}
