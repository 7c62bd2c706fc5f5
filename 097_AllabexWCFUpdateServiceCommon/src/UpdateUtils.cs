using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Allabex.WCF.UpdateService.Common
{
    /// <summary>
    /// Versions and the folder of versions: a root folder holds one folder per application, which
    /// holds one folder per version, named by the version number ("root/App/1.2.0.5").
    /// </summary>
    public static class UpdateUtils
    {
        private static readonly Regex VersionPattern = new Regex(@"\d+(\.\d+){1,3}");

        #region Versions

        /// <summary>
        /// The version of a version string; missing build and revision parts count as 0, so
        /// "1.2" and "1.2.0.0" give equal versions.
        /// </summary>
        /// <exception cref="FormatException">The string is not a version.</exception>
        public static Version ConvertToVersion(this string version)
        {
            Version result;
            if (!TryConvertToVersion(version, out result, true))
                throw new FormatException(string.Format("Строка \"{0}\" не является номером версии.", version));
            return result;
        }

        /// <summary>
        /// Parses a version string; with <paramref name="fillParts"/> missing build and revision
        /// parts become 0.
        /// </summary>
        public static bool TryConvertToVersion(string value, out Version version, bool fillParts)
        {
            version = null;
            Version parsed;
            if (string.IsNullOrEmpty(value) || !Version.TryParse(value.Trim(), out parsed))
                return false;
            version = fillParts
                ? new Version(parsed.Major, parsed.Minor, Math.Max(parsed.Build, 0), Math.Max(parsed.Revision, 0))
                : parsed;
            return true;
        }

        /// <summary>
        /// Finds the version number in a text (such as a folder name "v1.2.3"); with
        /// <paramref name="fillParts"/> it is given with all four parts.
        /// </summary>
        public static bool TryParseVersionFromString(string text, out string version, bool fillParts)
        {
            version = null;
            if (string.IsNullOrEmpty(text))
                return false;
            Match match = VersionPattern.Match(text);
            if (!match.Success)
                return false;
            Version parsed;
            if (!TryConvertToVersion(match.Value, out parsed, fillParts))
                return false;
            version = fillParts ? parsed.ToString() : match.Value;
            return true;
        }

        /// <summary>
        /// The first <paramref name="parts"/> parts of a version string ("1.2.3.4", 2 gives "1.2").
        /// </summary>
        public static string BaseVersion(string version, int parts)
        {
            if (string.IsNullOrEmpty(version))
                return version;
            return string.Join(".", version.Split('.').Take(parts).ToArray());
        }

        /// <summary>
        /// The first <paramref name="parts"/> parts of a version.
        /// </summary>
        public static string BaseVersion(Version version, int parts)
        {
            return version == null ? null : BaseVersion(version.ToString(), parts);
        }

        #endregion

        #region Folder of versions

        /// <summary>
        /// The folder at a path (its Name is the last part of the path).
        /// </summary>
        public static DirectoryInfo GetDirectoryInfo(string path)
        {
            return new DirectoryInfo(path);
        }

        /// <summary>
        /// The version folders of an application (the folder names that are versions), oldest first.
        /// </summary>
        public static List<string> GetAvailableUpdateVersions(string rootDir, string appName)
        {
            var result = new List<string>();
            var appDir = new DirectoryInfo(Path.Combine(rootDir, appName));
            if (!appDir.Exists)
                return result;
            foreach (DirectoryInfo dir in appDir.GetDirectories())
            {
                Version version;
                if (TryConvertToVersion(dir.Name, out version, false))
                    result.Add(dir.Name);
            }
            return result.OrderBy(ver => ConvertToVersion(ver)).ToList();
        }

        /// <summary>
        /// Finds the folder of an application's version.
        /// </summary>
        public static bool FindAppVersionDir(string rootDir, string appName, Version version, out string versionDir)
        {
            versionDir = null;
            var appDir = new DirectoryInfo(Path.Combine(rootDir, appName));
            if (!appDir.Exists)
                return false;
            foreach (DirectoryInfo dir in appDir.GetDirectories())
            {
                Version dirVersion;
                if (TryConvertToVersion(dir.Name, out dirVersion, true) && dirVersion == version)
                {
                    versionDir = dir.FullName;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The files and folders of a version.
        /// </summary>
        /// <exception cref="DirectoryNotFoundException">The version is not there.</exception>
        public static List<UpdateItemInfo> GetUpdateItems(string rootDir, string appName, Version version)
        {
            string versionDir;
            if (!FindAppVersionDir(rootDir, appName, version, out versionDir))
                throw new DirectoryNotFoundException(string.Format("Обновление {{{0}}} приложения '{1}' в каталоге \"{2}\" не найдено.", version, appName, rootDir));
            List<UpdateItemInfo> items = ScanUpdateDir(versionDir);
            items.ForEach(item => item.IsExternal = true);
            return items;
        }

        /// <summary>
        /// The history of a version: the text of its history file, if it has one.
        /// </summary>
        public static VersionHistory GetVersionHistory(string rootDir, string appName, Version version)
        {
            var history = new VersionHistory();
            string versionDir;
            if (FindAppVersionDir(rootDir, appName, version, out versionDir))
            {
                string historyFile = Path.Combine(versionDir, CommonConstants.HistoryFileName);
                if (File.Exists(historyFile))
                    history.Text = File.ReadAllText(historyFile, Encoding.UTF8);
            }
            return history;
        }

        /// <summary>
        /// Every file and folder under a folder, named relative to it, with size, times,
        /// attributes, the file version of executables and libraries, and the MD5 of each file.
        /// </summary>
        public static List<UpdateItemInfo> ScanUpdateDir(string dir)
        {
            var result = new List<UpdateItemInfo>();
            var root = new DirectoryInfo(dir);
            string rootPath = root.FullName.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            foreach (DirectoryInfo subDir in root.GetDirectories("*", SearchOption.AllDirectories))
            {
                result.Add(new UpdateItemInfo
                {
                    RelativeName = subDir.FullName.Substring(rootPath.Length),
                    Path = subDir.FullName,
                    Exists = true,
                    IsDirectory = true,
                    CreationTime = subDir.CreationTime,
                    LastWriteTime = subDir.LastWriteTime,
                    Attributes = subDir.Attributes
                });
            }
            foreach (FileInfo file in root.GetFiles("*", SearchOption.AllDirectories))
            {
                var item = new UpdateItemInfo
                {
                    RelativeName = file.FullName.Substring(rootPath.Length),
                    Path = file.FullName,
                    Exists = true,
                    IsFile = true,
                    Size = file.Length,
                    CreationTime = file.CreationTime,
                    LastWriteTime = file.LastWriteTime,
                    Attributes = file.Attributes,
                    Checksum = CalcChecksum(file.FullName)
                };
                string extension = file.Extension.ToLowerInvariant();
                if (extension == ".exe" || extension == ".dll")
                {
                    FileVersionInfo info = FileVersionInfo.GetVersionInfo(file.FullName);
                    Version version;
                    if (TryConvertToVersion(info.FileVersion, out version, true))
                        item.Version = version;
                }
                result.Add(item);
            }
            return result;
        }

        internal static string CalcChecksum(string fileName)
        {
            using (var md5 = MD5.Create())
            using (FileStream stream = File.OpenRead(fileName))
                return string.Concat(md5.ComputeHash(stream).Select(b => b.ToString("x2")).ToArray());
        }

        #endregion
    }
}
