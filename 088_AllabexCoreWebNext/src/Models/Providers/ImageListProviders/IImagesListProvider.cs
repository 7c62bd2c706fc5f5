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
}
