using System;
using System.Reflection;

namespace Allabex.Core.Utils
{
    /// <summary>
    /// Versions of assemblies and applications as text.
    /// </summary>
    public static class VersionUtils
    {
        /// <summary>
        /// The file version of the assembly (AssemblyFileVersion), else its assembly version;
        /// empty for no assembly.
        /// </summary>
        public static string GetAssemblyFileVersion(Assembly assembly)
        {
            if (assembly == null)
                return string.Empty;

            var fileVersion = (AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyFileVersionAttribute));
            if (fileVersion != null && !string.IsNullOrEmpty(fileVersion.Version))
                return fileVersion.Version;

            var version = assembly.GetName().Version;
            return version == null ? string.Empty : version.ToString();
        }

        /// <summary>
        /// The first two parts of a version, "major.minor" ("3.12.5.1" gives "3.12"); the text as it
        /// stands when it has fewer parts.
        /// </summary>
        public static string GetMajorMinorVersion(string version)
        {
            if (string.IsNullOrEmpty(version))
                return version;

            var parts = version.Split('.');
            return parts.Length < 2 ? version : parts[0] + "." + parts[1];
        }
    }
}
