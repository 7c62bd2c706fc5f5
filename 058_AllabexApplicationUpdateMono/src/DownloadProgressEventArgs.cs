/*
 * Progress snapshot for a multi-file download: it wraps the current file's
 * DownloadFileProgressEventArgs and adds overall figures (file index, file count, total and
 * downloaded bytes, speed and two time spans), all set by whoever raises the event. Cancellation
 * is not stored here; it is forwarded to the wrapped per-file object, so both sides see the same
 * flag.
 */
namespace Allabex.ApplicationUpdate.Mono
{
    using System;
    using Allabex.WCF.UpdateService.Client;

    [Serializable]
    public class DownloadProgressEventArgs : EventArgs
    {
        int _downloadingFileIndex;
        /// <summary>
        /// Holds the per-file progress that Cancel reads and writes.
        /// </summary>
        DownloadFileProgressEventArgs _lastFileProgressInfo;

        int _AllFilesCount;
        long _FullSize;
        long _DownloadedSize;
        float _Speed;
        TimeSpan _TimeLeave;
        TimeSpan _TimeLeft;

        /// <summary>
        /// Leaves FileProgressInfo null, so it must be assigned before Cancel is used.
        /// </summary>
        public DownloadProgressEventArgs()
        { }

        public DownloadProgressEventArgs(DownloadFileProgressEventArgs fileProgressInfo)
        {
            this.FileProgressInfo = fileProgressInfo;
        }

        public int DownloadingFileIndex 
        { 
            get { return _downloadingFileIndex; }
            set { _downloadingFileIndex = value; }
        }
        public DownloadFileProgressEventArgs FileProgressInfo
        {
            get { return _lastFileProgressInfo; }
            set { _lastFileProgressInfo = value; }
        }

        public int AllFilesCount
        {
            get { return _AllFilesCount; }
            set { _AllFilesCount = value; }
        }
        public long FullSize
        {
            get { return _FullSize; }
            set { _FullSize = value; }
        }
        public long DownloadedSize
        {
            get { return _DownloadedSize; }
            set { _DownloadedSize = value; }
        }
        public float Speed
        {
            get { return _Speed; }
            set { _Speed = value; }
        }
        public TimeSpan TimeLeave
        {
            get { return _TimeLeave; }
            set { _TimeLeave = value; }
        }
        public TimeSpan TimeLeft
        {
            get { return _TimeLeft; }
            set { _TimeLeft = value; }
        }

        /// <summary>
        /// Setting true here sets the per-file object's own Cancel; with FileProgressInfo null,
        /// either accessor throws NullReferenceException.
        /// </summary>
        public bool Cancel
        {
            get { return FileProgressInfo.Cancel; }
            set { FileProgressInfo.Cancel = value; }
        }

        public override string ToString()
        {
            // Returns the base object's text, which is the full type name.
            return base.ToString();
        }
    }
}
