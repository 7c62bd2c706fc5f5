using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Allabex.Images.FileLoader.Settings;
using Allabex.WCF.UploadService.Common;

namespace Allabex.Images.FileLoader.FilesUtilities
{
    /// <summary>
    /// File checks of the file loaders: limits from the settings, local names of server files.
    /// </summary>
    public static class Utils
    {
        private static readonly Regex ChecksumPrefix = new Regex("^[0-9a-fA-F]{32}_(.+)$");

        public static bool IsNullOrEmptyServerFile(string serverFile)
        {
            return string.IsNullOrWhiteSpace(serverFile);
        }

        /// <summary>
        /// Allowed extensions (lowercase, no dot) with their own limit in megabytes, 0 for none,
        /// from ImagesSettings.FileExtensions.
        /// </summary>
        public static Dictionary<string, int> GetFilesFilter(ImagesSettings settings)
        {
            var result = new Dictionary<string, int>();
            foreach (var item in (settings.FileExtensions ?? "").Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = item.Split(':');
                var ext = parts[0].Trim().TrimStart('.').ToLowerInvariant();
                if (ext.Length > 0)
                    result[ext] = parts.Length > 1 && int.TryParse(parts[1], out var limit) ? limit : 0;
            }
            return result;
        }

        /// <summary>
        /// False when the size is over FileMaxSize, or, with checkExtension, when the extension is
        /// not allowed or the size is over the extension's own limit.
        /// </summary>
        public static bool CheckLimits(string fileName, long size, bool checkExtension, ImagesSettings settings)
        {
            if (settings.FileMaxSize > 0 && size > settings.FileMaxSize)
                return false;
            if (!checkExtension)
                return true;
            var filter = GetFilesFilter(settings);
            if (filter.Count == 0)
                return true;
            var ext = Path.GetExtension(fileName ?? "").TrimStart('.').ToLowerInvariant();
            return filter.TryGetValue(ext, out var limitMb) && (limitMb <= 0 || size <= limitMb * 1024L * 1024L);
        }

        /// <summary>
        /// Checks a local file against the limits; throws when it breaks them.
        /// </summary>
        public static void CheckLimits(string localFile, bool checkExtension, ImagesSettings settings, out FileInfo fi)
        {
            fi = new FileInfo(localFile);
            if (!fi.Exists)
                throw new FileNotFoundException($"Файл \"{localFile}\" не найден.", localFile);
            if (!CheckLimits(fi.Name, fi.Length, checkExtension, settings))
                throw new InvalidOperationException($"Файл \"{fi.Name}\" превышает допустимый размер или имеет недопустимое расширение.");
        }

        /// <summary>
        /// Local name for a server file: the given local name, else the server name. A leading
        /// "checksum_" (32 hex digits and an underscore, as the upload service names files) is cut
        /// off, and fileNameCut tells so.
        /// </summary>
        public static string GetFileName(TransferFileInfo fileInfo, string localFile, out bool fileNameCut)
        {
            var name = Path.GetFileName((string.IsNullOrEmpty(localFile) ? fileInfo.FileName : localFile).Replace('\\', '/'));
            var match = ChecksumPrefix.Match(name);
            fileNameCut = match.Success;
            return fileNameCut ? match.Groups[1].Value : name;
        }

        /// <summary>
        /// True when the local copy has the server's checksum (case ignored); an unknown server
        /// checksum never matches. fileNameCut does not change the comparison.
        /// </summary>
        public static bool IsMatchLocalCheckSum(string checksum, bool fileNameCut, string localChecksum)
        {
            return !string.IsNullOrEmpty(checksum) && string.Equals(checksum, localChecksum, StringComparison.OrdinalIgnoreCase);
        }
    }
}
