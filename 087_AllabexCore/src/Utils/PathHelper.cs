using System.Reflection;

namespace Allabex.Core.Utils
{
    /// <summary>
    /// Paths and version of the running application.
    /// </summary>
    public static class PathHelper
    {
        /// <summary>
        /// Folder of the application's data of the user (settings, profiles, logs):
        /// "Allabex/&lt;program&gt;" in the user's application data folder; made when first asked for.
        /// </summary>
        public static string ApplicationDataPath
        {
            get
            {
                var entry = Assembly.GetEntryAssembly();
                var path = System.IO.Path.Combine(
                    System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Allabex"),
                    entry == null ? "Allabex" : entry.GetName().Name);
                System.IO.Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Version of the application (of its program's assembly).
        /// </summary>
        public static string Version
        {
            get
            {
                var entry = Assembly.GetEntryAssembly();
                return entry == null ? string.Empty : entry.GetName().Version.ToString();
            }
        }
    }
}
