using System;

namespace Allabex.WCF.UploadService.Client
{
    /// <summary>
    /// Event data of a file transfer's progress (event TransferFileProgress of the file loaders).
    /// </summary>
    public class FileTransferProgressEventArgs : EventArgs
    {
    }
}
