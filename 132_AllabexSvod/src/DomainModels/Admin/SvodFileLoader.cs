/*
 * Copies a stored file's content into the caller's stream, or else to a path on disk; only
 * file-system storage is read (from AlternativePath), and any other storage kind throws
 * NotSupportedException.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Svod.Utils.Enums;

namespace Allabex.Svod.DomainModels.Admin
{
    /// <summary>
    /// Fetches a file attached to a report (or another object) from where it is stored and saves it:
    /// into the output stream given, else to the path to save.
    /// </summary>
    public class SvodFileLoader
    {
        public async Task LoadAndSaveFileAsync(DataSource dataSource, SvodLoadFileArguments args, CancellationToken cancellationToken)
        {
            switch (args.StorageType)
            {
                case SvodFilesStorageType.FileSystem:
                    using (var source = File.OpenRead(args.AlternativePath))
                    {
                        // OutputStream wins over PathToSave; the stream is not disposed here, so
                        // the caller keeps owning it.
                        if (args.OutputStream != null)
                        {
                            await source.CopyToAsync(args.OutputStream, cancellationToken).ConfigureAwait(false);
                            return;
                        }
                        // A bare file name gives an empty or null directory, so nothing is created
                        // and the file lands in the current directory.
                        var directory = Path.GetDirectoryName(args.PathToSave);
                        if (!string.IsNullOrEmpty(directory))
                            Directory.CreateDirectory(directory);
                        // File.Create replaces any existing file at that path.
                        using (var target = File.Create(args.PathToSave))
                            await source.CopyToAsync(target, cancellationToken).ConfigureAwait(false);
                    }
                    return;
                default:
                    throw new NotSupportedException(string.Format(
                        "Чтение файла из хранилища \"{0}\" не поддерживается: таблица или протокол хранилища не описаны.", args.StorageType));
            }
        }
    }
}
