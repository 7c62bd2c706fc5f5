using System;

namespace Allabex.WCF.UpdateService.Client
{
    /// <summary>
    /// Progress of one file being downloaded: the block just read and the bytes so far; setting
    /// Cancel stops the download.
    /// </summary>
    public class DownloadFileProgressEventArgs : EventArgs
    {
        public DownloadFileProgressEventArgs(string fileName, long downloadingSize, long fileSize, int chunkReadedBytes, long currentDownloaded)
        {
            FileName = fileName;
            DownloadingSize = downloadingSize;
            FileSize = fileSize;
            ChunkReadedBytes = chunkReadedBytes;
            CurrentDownloaded = currentDownloaded;
        }

        public string FileName { get; private set; }

        /// <summary>
        /// The size of the data being transferred (the zipped size when zipped).
        /// </summary>
        public long DownloadingSize { get; private set; }

        public long FileSize { get; private set; }

        public int ChunkReadedBytes { get; private set; }

        public long CurrentDownloaded { get; private set; }

        public bool Cancel { get; set; }
    }
}
