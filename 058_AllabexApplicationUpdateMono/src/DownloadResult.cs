/*
 * Serializable outcome of a download: a result code, any exception, the list of files, total size,
 * version string and an optional AppDbUpdate for database changes. Files starts as an empty list
 * so callers can add to it at once; the other members keep default values until set.
 */
namespace Allabex.ApplicationUpdate.Mono
{
    using System;
    using System.Collections.Generic;
    using Allabex.ApplicationUpdate.Mono.DbUpdate;

    [Serializable]
    public class DownloadResult
    {
        DownloadResultCode _Code;
        System.Exception _Error;
        List<string> _files;
        long _Size;
        string _Version;
        AppDbUpdate _dbUpdate;

        public DownloadResult()
        {
            // After construction Files is non-null unless a caller assigns null.
            this.Files = new List<string>();
        }

        public DownloadResultCode Code
        {
            get { return _Code; }
            set { _Code = value; }
        }
        public System.Exception Error
        {
            get { return _Error; }
            set { _Error = value; }
        }
        public List<string> Files
        {
            get { return _files; }
            set { _files = value; }
        }
        public long Size
        {
            get { return _Size; }
            set { _Size = value; }
        }
        public string Version
        {
            get { return _Version; }
            set { _Version = value; }
        }
        public AppDbUpdate DbUpdate
        {
            get { return _dbUpdate; }
            set { _dbUpdate = value; }
        }
    }
}
