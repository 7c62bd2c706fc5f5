using System.IO.Compression;
using Microsoft.Extensions.Logging;

namespace Allabex.Archiver
{
    /// <summary>
    /// Zip archiver built on the runtime's own System.IO.Compression.
    /// </summary>
    public class ZipBuiltinArchiver
    {
        private readonly ILogger m_logger;

        public ZipBuiltinArchiver(ILoggerFactory loggerFactory)
        {
            m_logger = loggerFactory?.CreateLogger<ZipBuiltinArchiver>();
        }

        /// <summary>
        /// Packs the files into a new archive, each under its own file name.
        /// </summary>
        public void Pack(IEnumerable<string> filePaths, string archivePath)
        {
            using (var archive = ZipFile.Open(archivePath, ZipArchiveMode.Create))
            {
                foreach (var filePath in filePaths)
                    archive.CreateEntryFromFile(filePath, Path.GetFileName(filePath));
            }
            m_logger?.LogDebug("Packed {Archive}", archivePath);
        }

        /// <summary>
        /// Packs the directory's contents (with subfolders, without the folder itself) into a new archive.
        /// </summary>
        public void PackDir(string directory, string archivePath)
        {
            if (File.Exists(archivePath))
                File.Delete(archivePath);
            ZipFile.CreateFromDirectory(directory, archivePath, CompressionLevel.Optimal, false);
            m_logger?.LogDebug("Packed {Directory} into {Archive}", directory, archivePath);
        }

        /// <summary>
        /// Extracts the archive file into the directory, overwriting files already there.
        /// </summary>
        public void UnPack(string archivePath, string directory)
        {
            ZipFile.ExtractToDirectory(archivePath, directory, true);
        }

        /// <summary>
        /// Extracts the archive read from the stream into the directory, overwriting files already there.
        /// </summary>
        public async Task UnPackStreamArchiveAsync(Stream archiveStream, string directory, CancellationToken cancellationToken = default)
        {
            await ZipFile.ExtractToDirectoryAsync(archiveStream, directory, true, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Copies the entry named <paramref name="entryName"/> of the archive stream into <paramref name="output"/>.
        /// </summary>
        public async Task UnPackStreamToStreamAsync(Stream archiveStream, string entryName, Stream output, bool leaveOpen, CancellationToken cancellationToken = default)
        {
            var archive = new ZipArchive(archiveStream, ZipArchiveMode.Read, leaveOpen);
            await using (archive.ConfigureAwait(false))
            {
                await CopyEntryAsync(archive, entryName, output, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Copies the entry named <paramref name="entryName"/> of the archive file into <paramref name="output"/>.
        /// </summary>
        public async Task UnPackFileToStreamAsync(string archivePath, string entryName, Stream output, bool leaveOpen, CancellationToken cancellationToken = default)
        {
            var fileStream = File.OpenRead(archivePath);
            await using (fileStream.ConfigureAwait(false))
            {
                await UnPackStreamToStreamAsync(fileStream, entryName, output, leaveOpen, cancellationToken).ConfigureAwait(false);
            }
        }

        private static async Task CopyEntryAsync(ZipArchive archive, string entryName, Stream output, CancellationToken cancellationToken)
        {
            var normalized = entryName.Replace('\\', '/');
            var entry = archive.GetEntry(normalized)
                        ?? archive.Entries.FirstOrDefault(e => string.Equals(e.FullName.Replace('\\', '/'), normalized, StringComparison.OrdinalIgnoreCase))
                        ?? throw new FileNotFoundException($"Файл {entryName} не найден в архиве", entryName);
            var entryStream = entry.Open();
            await using (entryStream.ConfigureAwait(false))
            {
                await entryStream.CopyToAsync(output, cancellationToken).ConfigureAwait(false);
            }
        }
    }
}
