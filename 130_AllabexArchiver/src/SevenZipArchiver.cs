/*
 * Packs every file of a folder into a zip archive, mapping the 7-Zip style level onto a
 * CompressionLevel and naming each entry by its path relative to the folder. CompressDirectory is
 * a blocking wrapper over CompressDirectoryAsync with the zip format and the normal level. The
 * format value is only written to the debug log.
 */
using System.IO.Compression;
using Microsoft.Extensions.Logging;

namespace Allabex.Archiver
{
    /// <summary>
    /// Archiver with the 7-Zip style interface (output format, compression level, progress events);
    /// the zip format is written with System.IO.Compression.
    /// </summary>
    public class SevenZipArchiver
    {
        public enum SzOutArchiveFormat
        {
            Zip
        }

        public enum SzCompressionLevel
        {
            None,
            Fast,
            Normal,
            Ultra
        }

        /// <summary>
        /// Null when no logger factory is given, in which case logging is skipped.
        /// </summary>
        private readonly ILogger m_logger;

        public SevenZipArchiver(ILoggerFactory loggerFactory)
        {
            m_logger = loggerFactory?.CreateLogger<SevenZipArchiver>();
        }

        /// <summary>
        /// Compresses the directory's files (with subfolders when <paramref name="recursion"/> is set) into a zip archive.
        /// </summary>
        public void CompressDirectory(string directory, string archivePath, bool recursion)
        {
            // GetResult blocks the calling thread until the async copy finishes and rethrows its
            // exception directly rather than wrapped.
            CompressDirectoryAsync(directory, archivePath, recursion, SzOutArchiveFormat.Zip, SzCompressionLevel.Normal, null, CancellationToken.None)
                .GetAwaiter().GetResult();
        }

        /// <summary>
        /// Compresses the directory's files (with subfolders when <paramref name="recursion"/> is set) into an archive,
        /// raising <paramref name="progressHandler"/> with the percent of files written.
        /// </summary>
        public async Task CompressDirectoryAsync(string directory, string archivePath, bool recursion,
            SzOutArchiveFormat format, SzCompressionLevel level,
            EventHandler<ProgressEventArgs> progressHandler, CancellationToken cancellationToken = default)
        {
            var root = Path.GetFullPath(directory);
            var files = Directory.GetFiles(root, "*", recursion ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            // ZipFile.Open in Create mode cannot open an existing file, so an old archive at the
            // path is removed first.
            if (File.Exists(archivePath))
                File.Delete(archivePath);

            var compressionLevel = ToCompressionLevel(level);
            using (var archive = ZipFile.Open(archivePath, ZipArchiveMode.Create))
            {
                var lastPercent = -1;
                for (var i = 0; i < files.Length; i++)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    // The path is made relative to the full root path and given forward slashes,
                    // so a file sub\a.txt under the folder becomes the entry sub/a.txt.
                    var entryName = Path.GetRelativePath(root, files[i]).Replace(Path.DirectorySeparatorChar, '/');
                    var entry = archive.CreateEntry(entryName, compressionLevel);
                    var source = File.OpenRead(files[i]);
                    await using (source.ConfigureAwait(false))
                    {
                        var target = entry.Open();
                        await using (target.ConfigureAwait(false))
                        {
                            await source.CopyToAsync(target, cancellationToken).ConfigureAwait(false);
                        }
                    }

                    // Integer percent of files done. An empty folder never enters the loop, so
                    // there is no division by zero, and it gives an empty archive. For 300 files
                    // the first three give 0, 0 and 1, and the check below raises 0 once and then
                    // 1.
                    var percent = (i + 1) * 100 / files.Length;
                    if (percent != lastPercent)
                    {
                        lastPercent = percent;
                        progressHandler?.Invoke(this, new ProgressEventArgs(percent));
                    }
                }
            }
            m_logger?.LogDebug("Compressed {Directory} into {Archive} ({Format})", directory, archivePath, format);
        }

        private static CompressionLevel ToCompressionLevel(SzCompressionLevel level)
        {
            // Normal and any other value fall to Optimal.
            switch (level)
            {
                case SzCompressionLevel.None:
                    return CompressionLevel.NoCompression;
                case SzCompressionLevel.Fast:
                    return CompressionLevel.Fastest;
                case SzCompressionLevel.Ultra:
                    return CompressionLevel.SmallestSize;
                default:
                    return CompressionLevel.Optimal;
            }
        }
    }
}
