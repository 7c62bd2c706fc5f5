using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Allabex.SetupSrv.DbUpdate.Lib
{
    /// <summary>
    /// Helpers of the update library: file hashes and paths, version and build comparison, the
    /// setupsrv.ini "key=value" lines, and the HTML form of a DataSet.
    /// </summary>
    public static class Utils
    {
        private static readonly Random Random = new Random();

        /// <summary>
        /// SHA-1 of the file as upper-case hex. On failure returns false and hash holds the error
        /// text.
        /// </summary>
        public static bool GetHashSha1(string fileName, out string hash)
        {
            try
            {
                using var stream = File.OpenRead(fileName);
                using var sha1 = SHA1.Create();
                hash = Convert.ToHexString(sha1.ComputeHash(stream));
                return true;
            }
            catch (Exception e)
            {
                hash = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Compares dotted versions part by part as numbers, e.g. "3.10" is newer than "3.9"; a
        /// missing part counts as 0. Returns 1, 0 or -1.
        /// </summary>
        public static int CompareVersions(string version1, string version2)
        {
            var parts1 = (version1 ?? "").Split('.');
            var parts2 = (version2 ?? "").Split('.');
            for (var i = 0; i < Math.Max(parts1.Length, parts2.Length); i++)
            {
                var result = CompareNumericStrings(i < parts1.Length ? parts1[i] : "", i < parts2.Length ? parts2[i] : "");
                if (result != 0)
                    return result;
            }
            return 0;
        }

        /// <summary>
        /// Compares two builds as numbers, so "0150" equals "150" and an empty build is 0; text
        /// that is not a number is compared as text. Returns 1, 0 or -1.
        /// </summary>
        public static int CompareNumericStrings(string value1, string value2)
        {
            var s1 = (value1 ?? "").Trim();
            var s2 = (value2 ?? "").Trim();
            if (s1.All(char.IsDigit) && s2.All(char.IsDigit))
            {
                s1 = s1.TrimStart('0');
                s2 = s2.TrimStart('0');
                if (s1.Length != s2.Length)
                    return s1.Length > s2.Length ? 1 : -1;
            }
            return Math.Sign(string.CompareOrdinal(s1, s2));
        }

        /// <summary>
        /// Sorts versions from the newest to the oldest.
        /// </summary>
        public static void SortListDesc(List<string> list)
        {
            list.Sort((v1, v2) => CompareVersions(v2, v1));
        }

        /// <summary>
        /// Forward slashes only, no doubled and no trailing slash: "xpks\\LINUX//" gives
        /// "xpks/LINUX".
        /// </summary>
        public static string NormalizeFilePath(string path)
        {
            var result = (path ?? "").Replace('\\', '/');
            while (result.Contains("//"))
                result = result.Replace("//", "/");
            return result.TrimEnd('/');
        }

        /// <summary>
        /// The folder part of a file name with either kind of slash; empty when there is none.
        /// </summary>
        public static string GetFilePath(string fileName)
        {
            var idx = (fileName ?? "").LastIndexOfAny(new[] { '/', '\\' });
            return idx < 0 ? "" : fileName.Substring(0, idx);
        }

        /// <summary>
        /// The name part of a file name with either kind of slash.
        /// </summary>
        public static string GetFileName(string fileName)
        {
            var idx = (fileName ?? "").LastIndexOfAny(new[] { '/', '\\' });
            return idx < 0 ? fileName : fileName.Substring(idx + 1);
        }

        /// <summary>
        /// Deletes the folder with all it holds; true when it is gone.
        /// </summary>
        public static bool RemoveFolder(string path)
        {
            if (Directory.Exists(path))
                Directory.Delete(path, true);
            return !Directory.Exists(path);
        }

        /// <summary>
        /// Random lower-case letters and digits, fit for a temporary table name.
        /// </summary>
        public static string GetRandomString(int length)
        {
            const string chars = "abcdefghijklmnopqrstuvwxyz0123456789";
            var result = new StringBuilder(length);
            lock (Random)
            {
                for (var i = 0; i < length; i++)
                    result.Append(chars[Random.Next(chars.Length)]);
            }
            return result.ToString();
        }

        /// <summary>
        /// Value of the first "key=value" line with that key, the key matched without case; empty
        /// when there is none.
        /// </summary>
        public static string GetSetting(string key, string[] settings)
        {
            return GetSettings(key, settings).FirstOrDefault() ?? "";
        }

        /// <summary>
        /// Values of every "key=value" line with that key, in file order.
        /// </summary>
        public static List<string> GetSettings(string key, string[] settings)
        {
            var result = new List<string>();
            foreach (var line in settings)
            {
                var idx = line.IndexOf('=');
                if (idx > 0 && string.Equals(line.Substring(0, idx).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    result.Add(line.Substring(idx + 1).Trim());
            }
            return result;
        }

        /// <summary>
        /// An HTML page titled with the DataSet name and one table per DataTable, headed by the
        /// column captions; cell text is put in as it is, so it may carry markup.
        /// </summary>
        public static string ConvertDataSetToHtmlDocument(DataSet dataSet)
        {
            var html = new StringBuilder();
            html.Append("<html><head><meta charset=\"utf-8\"><title>").Append(dataSet.DataSetName).Append("</title></head><body>");
            html.Append("<h2>").Append(dataSet.DataSetName).Append("</h2>");
            foreach (DataTable table in dataSet.Tables)
            {
                html.Append("<h3>").Append(table.TableName).Append("</h3><table border=\"1\"><tr>");
                foreach (DataColumn column in table.Columns)
                    html.Append("<th>").Append(column.Caption).Append("</th>");
                html.Append("</tr>");
                foreach (DataRow row in table.Rows)
                {
                    html.Append("<tr>");
                    foreach (var item in row.ItemArray)
                        html.Append("<td>").Append(item).Append("</td>");
                    html.Append("</tr>");
                }
                html.Append("</table>");
            }
            html.Append("</body></html>");
            return html.ToString();
        }
    }
}
