/*
 * Rewrites Windows paths that reach a length threshold into extended-length form, while other
 * input comes back unchanged. The file and directory entry points differ only in the threshold
 * they pass to ToLongPath.
 */
using System;
using System.Runtime.InteropServices;

namespace Allabex.Utilities
{
    public class LongPathHelper
    {
        private const string EXTENDED_PREFIX = @"\\?\";
        private const string DEVICE_PREFIX = @"\\.\";
        private const string EXTENDED_UNC_PREFIX = @"\\?\UNC\";
        private const string UNC_PREFIX = @"\\";
        public const int MAX_DIRECTORY_PATH = 248;
        public const int MAX_FILE_PATH = 260;

        /// <summary>
        /// Converts <paramref name="path"/> to an extended, long path if needed.
        /// Returns the original string unchanged on non-Windows or if the path
        /// is already extended, a device path, or shorter than the threshold.
        /// </summary>
        public static string ToLongFilePath(string? path) => ToLongPath(path, MAX_FILE_PATH);

        public static string ToLongDirectoryPath(string? path) => ToLongPath(path, MAX_DIRECTORY_PATH);

        private static string ToLongPath(string? path, int threshold)
        {
            // Null or empty input returns as given, and the ! only silences the nullable warning.
            if (string.IsNullOrEmpty(path)
                || !RuntimeInformation.IsOSPlatform(OSPlatform.Windows)
                || path.StartsWith(EXTENDED_PREFIX, StringComparison.Ordinal)
                || path.StartsWith(DEVICE_PREFIX, StringComparison.Ordinal))
            {
                return path!;
            }

            string full;
            try
            {
                // Resolves the path first, because Windows skips normalization for extended-prefix
                // paths.
                full = System.IO.Path.GetFullPath(path);
            }
            catch (Exception ex) when (ex is ArgumentException
                                       or NotSupportedException
                                       or System.IO.PathTooLongException
                                       or System.Security.SecurityException)
            {
                // A path that cannot be resolved is returned as given.
                return path;
            }

            // The resolved length is compared, so a 250-character full path gets the prefix as a
            // directory (threshold 248) but not as a file (threshold 260).
            if (full.Length >= threshold)
            {
                if (!full.StartsWith(UNC_PREFIX, StringComparison.Ordinal))
                {
                    return EXTENDED_PREFIX + full;
                }
                // Drops the leading two backslashes, so \\server\share\x becomes
                // \\?\UNC\server\share\x.
                return EXTENDED_UNC_PREFIX + full[(UNC_PREFIX.Length)..];
            }

            // Below the threshold, the original input is returned rather than the resolved path.
            return path;
        }
    }
}
