using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Drawing;

namespace Allabex.Core.ResourceProvider
{
    /// <summary>
    /// Images, icons and strings from the embedded resources of the registered resource
    /// assemblies. An image is found by its file name with or without the extension ("save" or
    /// "save.png"), and a mapping can give a name another resource's name.
    /// </summary>
    public static class ResourceProvider
    {
        private static readonly object s_sync = new object();
        private static readonly List<Assembly> s_assemblies = new List<Assembly>();
        private static readonly Dictionary<string, string> s_mappings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        // resource key (file name, with and without extension) -> assembly and manifest name
        private static readonly Dictionary<string, KeyValuePair<Assembly, string>> s_index = new Dictionary<string, KeyValuePair<Assembly, string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Registers an assembly whose embedded resources are searched.
        /// </summary>
        public static void AddResourceAssembly(Assembly assembly)
        {
            if (assembly == null)
                throw new ArgumentNullException("assembly");
            lock (s_sync)
            {
                if (s_assemblies.Contains(assembly))
                    return;
                s_assemblies.Add(assembly);
                Index(assembly);
            }
        }

        /// <summary>
        /// Makes <paramref name="name"/> load the resource <paramref name="resourceName"/>.
        /// </summary>
        public static void AddMapping(string name, string resourceName)
        {
            lock (s_sync)
                s_mappings[name] = resourceName;
        }

        /// <summary>
        /// Builds the lookup table of the registered assemblies' resources again.
        /// </summary>
        public static void InitStyles()
        {
            lock (s_sync)
            {
                s_index.Clear();
                foreach (Assembly assembly in s_assemblies)
                    Index(assembly);
            }
        }

        /// <summary>
        /// The string of the given name in the registered assemblies' .resources tables; null
        /// when there is none.
        /// </summary>
        public static string LoadString(string name)
        {
            lock (s_sync)
            {
                foreach (Assembly assembly in s_assemblies)
                {
                    foreach (string resource in assembly.GetManifestResourceNames().Where(r => r.EndsWith(".resources", StringComparison.Ordinal)))
                    {
                        var manager = new ResourceManager(resource.Substring(0, resource.Length - ".resources".Length), assembly);
                        string value = manager.GetString(name);
                        if (value != null)
                            return value;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The image of the given name; null when there is none.
        /// </summary>
        public static Image LoadImage(this string name)
        {
            using (Stream stream = OpenResource(name))
            {
                if (stream == null)
                    return null;
                // Bitmap keeps reading its stream, so it gets a copy of its own.
                var copy = new MemoryStream();
                stream.CopyTo(copy);
                copy.Position = 0;
                return Image.FromStream(copy);
            }
        }

        /// <summary>
        /// The image of the given name; with <paramref name="useMapping"/> false a mapping of the
        /// name (<see cref="AddMapping"/>) is passed over and the name's own resource is loaded.
        /// </summary>
        public static Image LoadImage(string name, bool useMapping)
        {
            if (useMapping)
                return LoadImage(name);
            KeyValuePair<Assembly, string> resource;
            lock (s_sync)
            {
                if (string.IsNullOrEmpty(name) || !s_index.TryGetValue(name, out resource))
                    return null;
            }
            using (Stream stream = resource.Key.GetManifestResourceStream(resource.Value))
            {
                var copy = new MemoryStream();
                stream.CopyTo(copy);
                copy.Position = 0;
                return Image.FromStream(copy);
            }
        }

        /// <summary>
        /// The icon (.ico resource) of the given name; null when there is none.
        /// </summary>
        public static Icon LoadIcon(string name)
        {
            using (Stream stream = OpenResource(name))
                return stream == null ? null : new Icon(stream);
        }

        /// <summary>
        /// An icon made from the image of the given name; null when there is none.
        /// </summary>
        public static Icon LoadIconFromImage(string name)
        {
            var image = LoadImage(name) as Bitmap;
            return image == null ? null : Icon.FromHandle(image.GetHicon());
        }

        private static Stream OpenResource(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            lock (s_sync)
            {
                string mapped;
                if (s_mappings.TryGetValue(name, out mapped))
                    name = mapped;
                KeyValuePair<Assembly, string> resource;
                if (!s_index.TryGetValue(name, out resource))
                    return null;
                return resource.Key.GetManifestResourceStream(resource.Value);
            }
        }

        private static void Index(Assembly assembly)
        {
            foreach (string resource in assembly.GetManifestResourceNames())
            {
                string extension = Path.GetExtension(resource);
                if (extension.Equals(".resources", StringComparison.OrdinalIgnoreCase))
                    continue;
                string withoutExtension = resource.Substring(0, resource.Length - extension.Length);
                string fileName = withoutExtension.Substring(withoutExtension.LastIndexOf('.') + 1);
                if (!s_index.ContainsKey(fileName))
                    s_index[fileName] = new KeyValuePair<Assembly, string>(assembly, resource);
                if (!s_index.ContainsKey(fileName + extension))
                    s_index[fileName + extension] = new KeyValuePair<Assembly, string>(assembly, resource);
            }
        }
    }
}
