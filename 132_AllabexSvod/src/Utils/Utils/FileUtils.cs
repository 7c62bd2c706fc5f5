using System;
using System.IO;

namespace Allabex.Svod.Utils.Utils
{
    /// <summary>
    /// The local files of the screens: the dates of the copies kept and the names of the files reports are written to.
    /// </summary>
    public static class FileUtils
    {
        /// <summary>When the local file <paramref name="path"/> was last written; <see cref="DateTime.MinValue"/> when there is none.</summary>
        public static DateTime GetFileDate(string path)
        {
            return File.Exists(path) ? File.GetLastWriteTime(path) : DateTime.MinValue;
        }

        /// <summary>A new file in the temporary folder a report is written to for Excel.</summary>
        public static string GetExcelFileName()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xls");
        }
    }
}
