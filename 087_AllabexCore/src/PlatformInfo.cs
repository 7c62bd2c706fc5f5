using System;
using System.IO;

namespace Allabex.Core
{
    /// <summary>
    /// Kind of the operating system: Windows or a Unix (Linux, macOS).
    /// </summary>
    public class PlatformInfo
    {
        public bool IsWindows => Path.DirectorySeparatorChar == '\\';

        public bool IsUnix => !IsWindows;
    }
}
