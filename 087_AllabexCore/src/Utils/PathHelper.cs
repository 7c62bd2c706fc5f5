using System.Reflection;

namespace Allabex.Core.Utils
{
    /// <summary>
    /// Paths and version of the running application.
    /// </summary>
    public static class PathHelper
    {
        /// <summary>
        /// The characters of <paramref name="fileName"/> a file name may not hold (each once); empty when there are none.
        /// </summary>
        public static char[] CheckInvalidFileNameChars(string fileName)
        {
            return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Intersect(fileName ?? string.Empty, System.IO.Path.GetInvalidFileNameChars()));
        }

        /// <summary>
        /// The characters a path may not hold.
        /// </summary>
        public static readonly char[] PATH_INVALID_CHARS = System.IO.Path.GetInvalidPathChars();

        /// <summary>
        /// The characters of <paramref name="path"/> a path may not hold (each once); empty when there are none.
        /// </summary>
        public static char[] CheckInvalidPathChars(string path)
        {
            return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Intersect(path ?? string.Empty, PATH_INVALID_CHARS));
        }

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
        /// Makes the folder (and its parents) when it does not exist yet.
        /// </summary>
        public static void CreateDirectory(string path)
        {
            if (!System.IO.Directory.Exists(path))
                System.IO.Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Deletes the folder with all it holds; a missing folder is no error.
        /// </summary>
        public static void DeleteDirectory(string path)
        {
            if (!string.IsNullOrEmpty(path) && System.IO.Directory.Exists(path))
                System.IO.Directory.Delete(path, true);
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

        /// <summary>
        /// The file name as it stands when no such file exists, else the first free one numbered
        /// by the template ("{idx}" in it is the number; without a template "_{idx}" goes before
        /// the extension): "report.pdf" gives "report_1.pdf", "report_2.pdf" ...
        /// </summary>
        public static string IterateFileName(string fileName, string template)
        {
            if (!System.IO.File.Exists(fileName))
                return fileName;

            var folder = System.IO.Path.GetDirectoryName(fileName) ?? string.Empty;
            var name = System.IO.Path.GetFileNameWithoutExtension(fileName);
            var extension = System.IO.Path.GetExtension(fileName);
            var pattern = string.IsNullOrEmpty(template) ? name + "_{idx}" + extension : System.IO.Path.GetFileName(fileName);
            var idxToken = string.IsNullOrEmpty(template) ? "{idx}" : template;

            string result;
            var idx = 0;
            do
            {
                idx++;
                result = System.IO.Path.Combine(folder, pattern.Replace(idxToken, idx.ToString()));
            } while (System.IO.File.Exists(result));
            return result;
        }
    }
}
