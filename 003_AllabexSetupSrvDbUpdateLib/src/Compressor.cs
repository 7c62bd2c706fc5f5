using System;
using System.IO;
using System.IO.Compression;

namespace Allabex.SetupSrv.DbUpdate.Lib
{
    /// <summary>
    /// Unpacks the compressed files of the packages (".fc"): a zip archive whose entries go into
    /// the target folder, e.g. "a.fc" holding "a.sql".
    /// </summary>
    public static class Compressor
    {
        /// <summary>
        /// Extracts every entry into destinationPath, overwriting, and reports whole percents of
        /// the entries done. False when the file cannot be read or unpacked.
        /// </summary>
        public static bool DecompressFile(string fileName, string destinationPath, Action<int> progress)
        {
            try
            {
                Directory.CreateDirectory(destinationPath);
                var root = Path.GetFullPath(destinationPath);
                using var archive = ZipFile.OpenRead(fileName);
                var done = 0;
                foreach (var entry in archive.Entries)
                {
                    var target = Path.GetFullPath(Path.Combine(root, entry.FullName));
                    if (string.IsNullOrEmpty(entry.Name))
                        Directory.CreateDirectory(target);
                    else
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        entry.ExtractToFile(target, true);
                    }
                    done++;
                    progress?.Invoke(done * 100 / archive.Entries.Count);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
