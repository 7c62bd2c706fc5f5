using System.IO.Compression;
using Allabex.Archiver.Contracts;
using Microsoft.Extensions.Logging;

namespace Allabex.Archiver.Engines.SharpZipLib
{
    /// <summary>
    /// Zip engine for batches of files (the SharpZipLib engine's interface); the archive is written
    /// with System.IO.Compression.
    /// </summary>
    public class SharpZipLibArchiver
    {
        private readonly ILogger m_logger;

        public SharpZipLibArchiver(ILoggerFactory loggerFactory)
        {
            m_logger = loggerFactory?.CreateLogger<SharpZipLibArchiver>();
        }

        /// <summary>
        /// Packs the files into a new zip archive and returns its path. Entries are named by
        /// <paramref name="entryName"/> (the file's own name when null); with <paramref name="deleteSeeds"/>
        /// the packed files are deleted afterwards; <paramref name="progressHandler"/> gets the percent of files written.
        /// </summary>
        public async Task<string> CompressAsync(IEnumerable<string> files, string archivePath,
            BatchEntryName entryName = null, CompressionLevel? compressionLevel = null, bool deleteSeeds = false,
            EventHandler<ProgressEventArgs> progressHandler = null, CancellationToken cancellationToken = default)
        {
            var seeds = files.ToList();
            var naming = entryName ?? new BatchEntryName(Contracts.EntryName.EntryName.FileName);
            var level = compressionLevel ?? CompressionLevel.Optimal;
            if (File.Exists(archivePath))
                File.Delete(archivePath);

            using (var archive = ZipFile.Open(archivePath, ZipArchiveMode.Create))
            {
                for (var i = 0; i < seeds.Count; i++)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    var entry = archive.CreateEntry(naming.GetEntryName(seeds[i]), level);
                    var source = File.OpenRead(seeds[i]);
                    await using (source.ConfigureAwait(false))
                    {
                        var target = entry.Open();
                        await using (target.ConfigureAwait(false))
                        {
                            await source.CopyToAsync(target, cancellationToken).ConfigureAwait(false);
                        }
                    }
                    progressHandler?.Invoke(this, new ProgressEventArgs((i + 1) * 100 / seeds.Count));
                }
            }

            if (deleteSeeds)
            {
                foreach (var seed in seeds)
                    File.Delete(seed);
            }
            m_logger?.LogDebug("Compressed {Count} files into {Archive}", seeds.Count, archivePath);
            return archivePath;
        }
    }
}
