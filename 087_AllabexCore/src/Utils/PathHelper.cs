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
    

        /// <summary>
        /// Deletes the file, a read-only one too; a missing file is no error.
        /// </summary>
        public static void DeleteFile(string path)
        {
            if (!string.IsNullOrEmpty(path) && System.IO.File.Exists(path))
            {
                System.IO.File.SetAttributes(path, System.IO.FileAttributes.Normal);
                System.IO.File.Delete(path);
            }
        }

        /// <summary>
        /// Deletes the file on a pool thread; a file that cannot be deleted (still open, say) stays.
        /// </summary>
        public static void TryAsyncDeleteFile(this string path)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    DeleteFile(path);
                }
                catch (System.IO.IOException)
                {
                }
                catch (System.UnauthorizedAccessException)
                {
                }
            });
        }

        /// <summary>
        /// Deletes the file; whether it is gone (one that cannot be deleted, still open say, stays).
        /// </summary>
        public static System.Threading.Tasks.Task<bool> TryDeleteFileAsync(string path)
        {
            return System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    DeleteFile(path);
                    return true;
                }
                catch (System.Exception e) when (e is System.IO.IOException || e is System.UnauthorizedAccessException)
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Moves (renames) the file to <paramref name="newFileName"/>; a file that stands there already is replaced.
        /// </summary>
        public static void RenameFile(string fileName, string newFileName)
        {
            if (string.Equals(fileName, newFileName, System.StringComparison.OrdinalIgnoreCase))
                return;
            DeleteFile(newFileName);
            System.IO.File.Move(fileName, newFileName);
        }

        /// <summary>
        /// The parts joined into one path.
        /// </summary>
        public static string Combine(params string[] parts)
        {
            return Combine(PartCombineStrategy.Auto, parts);
        }

        /// <summary>
        /// The parts joined into one path the way <paramref name="strategy"/> says.
        /// </summary>
        public static string Combine(PartCombineStrategy strategy, params string[] parts)
        {
            var items = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(parts, part => part ?? string.Empty));
            if (strategy == PartCombineStrategy.BackTrim)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    if (i > 0)
                        items[i] = items[i].TrimStart(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
                    if (i < items.Length - 1)
                        items[i] = items[i].TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
                }
            }
            else if (strategy == PartCombineStrategy.ForFile && items.Length > 0)
            {
                items[items.Length - 1] = ReplaceInvalidFileNameChars(items[items.Length - 1]);
            }
            return System.IO.Path.Combine(items);
        }

        /// <summary>
        /// The full (absolute) path of <paramref name="path"/>.
        /// </summary>
        public static string GetFullPath(string path)
        {
            return System.IO.Path.GetFullPath(path);
        }

        /// <summary>
        /// The folder <paramref name="subDir"/> in the application's data folder of the user
        /// (<see cref="ApplicationDataPath"/>; itself for an empty name); made when it does not exist yet.
        /// </summary>
        public static string GetUserProfilePath(string subDir)
        {
            var path = string.IsNullOrEmpty(subDir) ? ApplicationDataPath : System.IO.Path.Combine(ApplicationDataPath, subDir);
            CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// The folder <paramref name="subDir"/> in the application's data folder of the user; made when it does not exist yet.
        /// </summary>
        public static string GetUserPathWithSubDir(string subDir)
        {
            return GetUserProfilePath(subDir);
        }

        /// <summary>
        /// The path with each character a path may not hold replaced by '_'.
        /// </summary>
        public static string ReplaceInvalidPathChars(string path)
        {
            return ReplaceChars(path, System.IO.Path.GetInvalidPathChars());
        }

        /// <summary>
        /// The file name with each character a file name may not hold replaced by '_'.
        /// </summary>
        public static string ReplaceInvalidFileNameChars(string fileName)
        {
            return ReplaceChars(fileName, System.IO.Path.GetInvalidFileNameChars());
        }

        private static string ReplaceChars(string text, char[] invalidChars)
        {
            return string.IsNullOrEmpty(text) ? text : new string(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(text, c => System.Array.IndexOf(invalidChars, c) >= 0 ? '_' : c)));
        }
    }
}
