/*
 * Computes OS-dependent file locations for the service: the application data folder and its logs
 * and temp subfolders. Windows or Linux is chosen through the ByOS helpers, and any other OS gets
 * a PlatformNotSupportedException. Each path property is recalculated on every read, so a value
 * assigned to ExternalApplicationDataPath applies from the next access.
 */
using Allabex.Utilities;
using System.Runtime.InteropServices;

namespace Allabex.SMEV.Service2
{
    public static class RuntimeHelper
    {
        /// <summary>
        /// The folder name differs only in case: Logs on Windows, logs on Linux.
        /// </summary>
        public static string LogsPath => ByOS("Logs", "logs");
        public static string DefaultLogPath => GetDefaultLogPath();
        private static string GetDefaultLogPath()
        {
            return Path.Combine(ApplicationDataPath, LogsPath);
        }

        /// <summary>
        /// Null, empty or whitespace-only means unset, and the OS default is used instead.
        /// </summary>
        public static string? ExternalApplicationDataPath { get; set; }

        public static string ApplicationDataPath => GetApplicationDataPath();
        private static string GetApplicationDataPath()
        {
            // Uses the delegate overload so that only the current OS's path is built.
            return string.IsNullOrWhiteSpace(ExternalApplicationDataPath)
                ? ByOS(GetApplicationDataPathWindows,
                GetApplicationDataPathLinux)
                : ExternalApplicationDataPath;
        }

        private static string GetApplicationDataPathWindows()
        {
            // CommonApplicationData is machine-wide rather than per user, so every account running
            // the service resolves the same folder.
            string dirPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            var localPath = Path.Combine(
                "Allabex",
                "SmevService2");
            return Path.Combine(dirPath, localPath);
        }
        private static string GetApplicationDataPathLinux()
        {
            // Resolves relative to the directory holding the application binaries.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_data");
        }

        public static string ApplicationTempPath => GetApplicationTempPath();

        private static string GetApplicationTempPath()
        {
            var localPath = ByOS("Temp", "temp");

            return Path.Combine(ApplicationDataPath, localPath);
        }

        public static T ByOS<T>(T valueWindows, T valueLinux)
        {
            // Both values are evaluated by the caller before this runs; use the delegate overload
            // when computing the other OS's value is costly or may throw.
            return ByOS(() => valueWindows, () => valueLinux);
        }

        public static T ByOS<T>(Func<T> funcWindows, Func<T> funcLinux)
        {
            // Windows is tested first; an OS that is neither Windows nor Linux, such as macOS,
            // throws.
            if (IsWindows)
                return funcWindows();

            if (IsLinux)
                return funcLinux();

            throw new PlatformNotSupportedException($"OS platform \"{RuntimeInformation.OSDescription}\" not supported.");
        }

        public static void ByOS(Action actionWindows, Action actionLinux)
        {
            // Exactly one action runs, or the exception is thrown.
            if (IsWindows)
            {
                actionWindows();
                return;
            }

            if (IsLinux)
            {
                actionLinux();
                return;
            }

            throw new PlatformNotSupportedException($"OS platform \"{RuntimeInformation.OSDescription}\" not supported.");
        }

        public static bool IsWindows => RuntimeInformation.IsOSPlatform(OSPlatform.Windows);

        public static bool IsLinux => RuntimeInformation.IsOSPlatform(OSPlatform.Linux);
    }
}
