/*
 * Checks strings from upload requests, such as file links, prefixes, names and checksums. Each
 * public method returns true or false and passes an ArgumentException out on failure. All of them
 * end in ValidateCommon, which rejects invalid path characters, traversal patterns and values made
 * only of dots and slashes. The public methods add their own null and blank handling and, for
 * names, a pipe check.
 */
using System.IO;
using System.Linq;

namespace Allabex.UploadWebService
{
    public static class UploadValidator
    {
        public static bool ValidateFileLink(string fileLink, out System.Exception error)
        {
            error = null;
            // Trimming first means both the blank check and ValidateCommon see the link without
            // edge spaces; null becomes empty and fails just below.
            fileLink = fileLink?.Trim() ?? "";
            if (string.IsNullOrWhiteSpace(fileLink))
            {
                error = new System.ArgumentException("Ссылка на файл пуста.", nameof(fileLink));
                return false;
            }
            return ValidateCommon(fileLink, out error);
        }

        private static bool ValidateCommon(string fileString, out System.Exception error)
        {
            error = null;
            // Backslashes become slashes first so later tests see one separator: a\..\b turns into
            // a/../b and hits the /../ test, and a\\b turns into a//b.
            fileString = fileString.Replace(@"\", "/");
            string shieldStr = Path.GetInvalidPathChars()
              .ToArray()
              .Aggregate(fileString, (current, c) => current.Replace(c.ToString(), string.Empty));
            if (!fileString.Equals(shieldStr) ||
                  fileString.Contains(@"\\") ||
                  fileString.Contains(@"//") ||
                  fileString.StartsWith("..") ||
                  fileString.Contains("/../") ||
                  fileString.Contains("%2e%2e%2f") ||
                  fileString.Contains(':') ||
                  fileString.Contains('*') ||
                  fileString.Contains('>') ||
                  fileString.Contains('<') ||
                  fileString.Contains('?')
              )
            {
                error = new System.ArgumentException("Неверный параметр!", "string");
            }
            // Removing slashes and dots catches values made only of them: ./.. or an empty string
            // leaves nothing and is rejected, while a.b leaves ab and passes.
            string shieldStr2 = fileString.Replace("/", "");
            shieldStr2 = shieldStr2.Replace(".", "");
            if (string.IsNullOrEmpty(shieldStr2))
            {
                error = new System.ArgumentException("Неверный параметр!", "string");
            }

            // Both checks set error instead of returning early, so the result depends only on
            // whether any check fired.
            return error == null;
        }


        public static bool ValidateFilePrefix(string filePrefix, out System.Exception error)
        {
            // Dots are kept, so the ".." and dot-only checks apply to a prefix as given.
            filePrefix = filePrefix ?? "";
            // Unlike ValidateFileLink there is no trim, and an empty or null prefix fails the
            // dot-and-slash test in ValidateCommon.
            return ValidateCommon(filePrefix, out error);
        }

        public static bool ValidateFileName(string fileName, out System.Exception error)
        {
            error = null;
            if (string.IsNullOrWhiteSpace(fileName))
            {
                error = new System.ArgumentException("Ссылка на файл пуста.", nameof(fileName));
                return false;
            }

            bool res = ValidateCommon(fileName, out error);
            // The pipe check overwrites any error from ValidateCommon; res is kept separately so a
            // failed common check still yields false.
            if (fileName.Contains('|'))
            {
                error = new System.ArgumentException("Недопустимый символ '|' в имени файла.", nameof(fileName));
            }

            return res && error == null;
        }

        /// <summary>
        /// Checksums are held to the file-name rules, so blank values, path characters and pipes
        /// are all rejected.
        /// </summary>
        public static bool ValidateFileChecksum(string fileChecksum, out System.Exception error) =>
            ValidateFileName(fileChecksum, out error);
    }
}
