using System;
using System.IO;
using System.Text;

namespace Allabex.Core.Utils
{
    /// <summary>
    /// The shortcuts of the application on the user's desktop.
    /// </summary>
    public static class ShortcutUtils
    {
        /// <summary>
        /// Renames the desktop shortcuts named <paramref name="oldName"/> that start the program
        /// <paramref name="applicationPath"/> to <paramref name="newName"/> (Windows ".lnk" and
        /// freedesktop ".desktop" files). A shortcut of the new name that exists already is kept.
        /// </summary>
        public static void ChangeApplicationShortcuts(string applicationPath, string oldName, string newName)
        {
            var desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            if (string.IsNullOrEmpty(desktop) || !Directory.Exists(desktop))
                return;
            foreach (var extension in new[] { ".lnk", ".desktop" })
            {
                var oldPath = Path.Combine(desktop, oldName + extension);
                var newPath = Path.Combine(desktop, newName + extension);
                if (!File.Exists(oldPath) || File.Exists(newPath) || !StartsProgram(oldPath, applicationPath))
                    continue;
                File.Move(oldPath, newPath);
                if (extension == ".desktop")
                {
                    var lines = File.ReadAllLines(newPath, Encoding.UTF8);
                    for (int i = 0; i < lines.Length; i++)
                    {
                        if (lines[i] == "Name=" + oldName)
                            lines[i] = "Name=" + newName;
                    }
                    File.WriteAllLines(newPath, lines, Encoding.UTF8);
                }
            }
        }

        /// <summary>
        /// The shortcut names the program's file (a ".lnk" keeps the target's path as ANSI or
        /// UTF-16 text, a ".desktop" file in its Exec line).
        /// </summary>
        private static bool StartsProgram(string shortcutPath, string applicationPath)
        {
            var fileName = Path.GetFileName(applicationPath);
            var bytes = File.ReadAllBytes(shortcutPath);
            return Encoding.UTF8.GetString(bytes).IndexOf(fileName, StringComparison.OrdinalIgnoreCase) >= 0
                || Encoding.Unicode.GetString(bytes).IndexOf(fileName, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
