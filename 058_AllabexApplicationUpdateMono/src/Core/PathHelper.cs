using System.IO;
using System.Text;

namespace Allabex.ApplicationUpdate.Mono.Core
{
    public static class PathHelper
    {
        /// <summary>
        /// Writes a desktop launcher (a freedesktop .desktop entry) at <paramref name="linkPath"/>
        /// that starts the program with the arguments.
        /// </summary>
        public static void CreateShortcut(string targetFile, string arguments, string linkPath)
        {
            var text = new StringBuilder();
            text.AppendLine("[Desktop Entry]");
            text.AppendLine("Type=Application");
            text.AppendLine("Name=" + Path.GetFileNameWithoutExtension(linkPath));
            text.AppendLine(string.Format("Exec=mono \"{0}\" {1}", targetFile, arguments).TrimEnd());
            text.AppendLine("Path=" + Path.GetDirectoryName(targetFile));
            File.WriteAllText(linkPath, text.ToString(), Encoding.UTF8);
        }
    }
}
