using Allabex.Core.WebNext.Dto;
using Allabex.Images.FileLoader.Settings;
using Allabex.WCF.UploadService.Common;

namespace Allabex.Core.WebNext.Models.Providers.ImageListProviders;

/// <summary>
/// Files of the attachment storage (the upload service) as the web core serves them.
/// </summary>
public interface IImagesListProvider
{
    /// <summary>
    /// Opens a file of the storage by its relative path, with its description; when supressError is
    /// set a failure gives a null stream instead of raising.
    /// </summary>
    Task<Tuple<Stream, TransferFileInfo>> DownloadFileAsync(string relFilePath, bool isCalcCheckSum = false, bool supressError = false, CancellationToken cancellationToken = default);

    /// <summary>
    /// Downloads the files of the storage to a local folder (folder; empty: a new temporary folder),
    /// each under its own name (fileName; empty: the name in the storage), and gives where they were
    /// saved.
    /// </summary>
    async Task<List<UploadFileInfo>> DownloadFilesAsync(string[] relFilePaths, bool isCalcCheckSum = false, bool supressError = false, bool infoOnly = false,
        string folder = "", string fileName = "", CancellationToken cancellationToken = default)
    {
        var result = new List<UploadFileInfo>();
        foreach (var relFilePath in relFilePaths)
        {
            var (stream, info) = await DownloadFileAsync(relFilePath, isCalcCheckSum, supressError, cancellationToken).ConfigureAwait(false);
            if (stream == null)
            {
                result.Add(new UploadFileInfo { FileInfo = info });
                continue;
            }
            await using (stream)
            {
                if (infoOnly)
                {
                    result.Add(new UploadFileInfo { FileInfo = info });
                    continue;
                }
                var directory = string.IsNullOrEmpty(folder) ? Directory.CreateTempSubdirectory().FullName : folder;
                var path = Path.Combine(directory, string.IsNullOrEmpty(fileName) ? Path.GetFileName(info?.FileName ?? relFilePath.Replace('\\', '/')) : fileName);
                await using (var file = File.Create(path))
                    await stream.CopyToAsync(file, cancellationToken).ConfigureAwait(false);
                result.Add(new UploadFileInfo { FilePath = path, FileInfo = info });
            }
        }
        return result;
    }

    /// <summary>
    /// Puts the local file into the storage and gives its path there; a storage that takes no files
    /// refuses.
    /// </summary>
    Task<string> UploadFileAsync(string filePath, CancellationToken cancellationToken = default)
    {
        throw new NotSupportedException("The attachment storage takes no files.");
    }

    /// <summary>
    /// Settings of the storage: its address, the files it takes. A provider that has none refuses.
    /// </summary>
    Task<ImagesSettings> GetSettingsAsync(CancellationToken cancellationToken = default)
        => throw new NotSupportedException(GetType().Name + " has no storage settings");

    /// <summary>
    /// Stores the stream as a file described by fileInfo (checking its extension against the allowed
    /// ones when asked); gives the file's relative path in the storage. A read-only provider refuses.
    /// </summary>
    Task<string> UploadStreamAsync(TransferFileInfo fileInfo, Stream fileStream, bool checkExtension, CancellationToken cancellationToken = default)
        => throw new NotSupportedException(GetType().Name + " does not store files");
}
