/*
 * CleanAsync claims an interlocked flag, then runs the work on the thread pool. The cutoff time is
 * computed once per run and used for every configured folder. Each folder goes through
 * CleanFolder, which skips excepted names, excepted subfolders and recent files. The flag and run
 * counter are shared between calls and are only changed through Interlocked.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Allabex.WebNext.Core.Services.TempCleaner
{
    /// <summary>
    /// Deletes the temporary files of the configured folders that were last written longer ago
    /// than the obsolescence period, leaving alone the excepted subfolders and file names. Relative
    /// folders are taken from the application folder. One cleanup runs at a time.
    /// </summary>
    public class TempCleanerService : ITempCleanerService
    {
        private readonly TempCleanerSettings m_settings;
        private readonly ILogger<TempCleanerService> m_logger;
        /// <summary>
        /// Holds 0 when idle and 1 while a run is in progress; it is set and cleared only with
        /// Interlocked.
        /// </summary>
        private int m_isExecuting;
        /// <summary>
        /// Counts runs that started, including ones that threw, but not calls that were skipped.
        /// </summary>
        private int m_executionCount;

        public TempCleanerService(IOptions<TempCleanerSettings> settings, ILogger<TempCleanerService> logger)
        {
            m_settings = settings.Value;
            m_logger = logger;
        }

        public bool Enabled => m_settings.Enabled;

        public TimeSpan Period => m_settings.Period;

        public bool IsExecuting => m_isExecuting == 1;

        public int ExecutionCount => m_executionCount;

        public Task CleanAsync()
        {
            // A run that finds another one going skips its turn.
            if (Interlocked.CompareExchange(ref m_isExecuting, 1, 0) != 0)
            {
                return Task.CompletedTask;
            }

            // An exception thrown in the run ends up in the returned task, and the finally block
            // still clears the flag.
            return Task.Run(() =>
            {
                try
                {
                    // For example, with a period of two days and a current time of 10:00 on day 5,
                    // files last written before 10:00 on day 3 are deleted. A file written exactly
                    // at the cutoff is deleted too, because only later times are skipped.
                    var obsoleteBefore = DateTime.UtcNow - m_settings.ObsolescencePeriod;
                    foreach (var path in m_settings.Paths ?? Array.Empty<string>())
                    {
                        // Absolute paths stay as they are; a relative one such as "temp" becomes
                        // temp under the application's base directory.
                        CleanFolder(Path.GetFullPath(path, AppContext.BaseDirectory), obsoleteBefore);
                    }
                }
                finally
                {
                    Interlocked.Increment(ref m_executionCount);
                    Interlocked.Exchange(ref m_isExecuting, 0);
                }
            });
        }

        private void CleanFolder(string folder, DateTime obsoleteBefore)
        {
            // A missing folder is skipped without logging.
            if (!Directory.Exists(folder))
            {
                return;
            }

            // The trailing separator makes "cache" match files under folder/cache/ but not under
            // folder/cache2/.
            var exceptFolders = (m_settings.ExceptSubpaths ?? Array.Empty<string>())
                .Select(subpath => Path.GetFullPath(Path.Combine(folder, subpath)).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar)
                .ToArray();
            var exceptNames = m_settings.ExceptNames ?? Array.Empty<string>();

            foreach (var file in Directory.EnumerateFiles(folder, m_settings.SearchPattern, m_settings.SearchOption))
            {
                // Both the name check and the folder-prefix check ignore case.
                if (exceptNames.Contains(Path.GetFileName(file), StringComparer.OrdinalIgnoreCase)
                    || exceptFolders.Any(except => file.StartsWith(except, StringComparison.OrdinalIgnoreCase))
                    || File.GetLastWriteTimeUtc(file) > obsoleteBefore)
                {
                    continue;
                }

                try
                {
                    File.Delete(file);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    // A file still in use is left for the next run.
                    m_logger.LogWarning(ex, "Временный файл {File} не удалён", file);
                }
            }
        }
    }
}
