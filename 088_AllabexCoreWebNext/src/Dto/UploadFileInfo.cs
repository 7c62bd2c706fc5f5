using Allabex.WCF.UploadService.Common;

namespace Allabex.Core.WebNext.Dto;

/// <summary>
/// A file taken from the attachment storage: where it was saved locally and its description.
/// </summary>
public class UploadFileInfo
{
    /// <summary>
    /// Local path of the downloaded file.
    /// </summary>
    public string FilePath { get; set; }

    /// <summary>
    /// Description of the file in the storage.
    /// </summary>
    public TransferFileInfo FileInfo { get; set; }
}
