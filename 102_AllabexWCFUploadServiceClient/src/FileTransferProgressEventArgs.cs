using System;

namespace Allabex.WCF.UploadService.Client
{
    /// <summary>
    /// Event data of a file transfer's progress (event TransferFileProgress of the file loaders).
    /// </summary>
    public class FileTransferProgressEventArgs : EventArgs
    {
        /// <summary>How far the transfer is, in percent.</summary>
        public int Percent { get; set; }
    }
}
