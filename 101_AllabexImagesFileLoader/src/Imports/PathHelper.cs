using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Allabex.Images.FileLoader.Imports
{
    /// <summary>
    /// Folders of the local cache of downloaded attachments.
    /// </summary>
    public static class PathHelper
    {
        /// <summary>
        /// Size the cache folder is kept within: 1 GiB.
        /// </summary>
        public const long ImagesCacheSize = 1L << 30;

        /// <summary>
        /// The configured cache folder, else "Images" under the temp path.
        /// </summary>
        public static string PrimaryImagesDirectoryPath(string primaryImagesDirectoryPath, string tempPath)
        {
            return !string.IsNullOrEmpty(primaryImagesDirectoryPath)
                ? primaryImagesDirectoryPath
                : Path.Combine(string.IsNullOrEmpty(tempPath) ? Path.GetTempPath() : tempPath, "Images");
        }

        /// <summary>
        /// Creates the folder and deletes its least recently used files until a file of the given
        /// size fits within ImagesCacheSize. Files that cannot be deleted are listed in errors.
        /// </summary>
        public static void PrepareImagesDirectory(string directoryPath, long size, out Dictionary<string, Exception> errors)
        {
            errors = new Dictionary<string, Exception>();
            var directory = Directory.CreateDirectory(directoryPath);
            var files = directory.GetFiles().OrderBy(f => f.LastAccessTimeUtc).ToList();
            long used = files.Sum(f => f.Length);
            foreach (var file in files)
            {
                if (used + size <= ImagesCacheSize)
                    break;
                try
                {
                    file.IsReadOnly = false;
                    file.Delete();
                    used -= file.Length;
                }
                catch (Exception ex)
                {
                    errors[file.FullName] = ex;
                }
            }
        }
    }
}
