using System;

namespace Allabex.WCF.UpdateService.Client
{
    /// <summary>
    /// Progress of one file being uploaded: the block just written and the bytes so far; setting
    /// Cancel stops the upload.
    /// </summary>
    public class UploadFileProgressEventArgs : EventArgs
    {
        public UploadFileProgressEventArgs(string fileName, long uploadingSize, long fileSize, int chunkReadedBytes, long currentUploaded)
        {
            FileName = fileName;
            UploadingSize = uploadingSize;
            FileSize = fileSize;
            ChunkReadedBytes = chunkReadedBytes;
            CurrentUploaded = currentUploaded;
        }

        public string FileName { get; private set; }

        public long UploadingSize { get; private set; }

        public long FileSize { get; private set; }

        public int ChunkReadedBytes { get; private set; }

        public long CurrentUploaded { get; private set; }

        public bool Cancel { get; set; }
    }
}
