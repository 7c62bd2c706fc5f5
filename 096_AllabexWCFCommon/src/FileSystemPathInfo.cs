using System;
using System.IO;

namespace Allabex.WCF.Common
{
    /// <summary>
    /// A path in the file system that may be a file, a directory or nothing yet; equal paths
    /// (ignoring case) are equal objects.
    /// </summary>
    [Serializable]
    public class FileSystemPathInfo
    {
        public FileSystemPathInfo(string path)
        {
            FullPath = Path.GetFullPath(path);
            Refresh();
        }

        public FileSystemPathInfo(FileSystemInfo info)
            : this(info.FullName)
        {
        }

        public string FullPath { get; private set; }

        public FileInfo FileInfo { get; private set; }

        public DirectoryInfo DirectoryInfo { get; private set; }

        public bool IsFile
        {
            get { return FileInfo.Exists; }
        }

        public bool IsDirectory
        {
            get { return DirectoryInfo.Exists; }
        }

        public bool Exists
        {
            get { return IsFile || IsDirectory; }
        }

        /// <summary>
        /// The length of the file; 0 for a directory or a missing path.
        /// </summary>
        public long Size
        {
            get { return IsFile ? FileInfo.Length : 0; }
        }

        /// <summary>
        /// Reads the state of the path from the disk again.
        /// </summary>
        public void Refresh()
        {
            FileInfo = new FileInfo(FullPath);
            DirectoryInfo = new DirectoryInfo(FullPath);
        }

        /// <summary>
        /// Deletes the file, or the directory with its contents; a path already gone (a folder
        /// deleted with its parent) is left as it is.
        /// </summary>
        public void Delete()
        {
            Refresh();
            if (IsFile)
            {
                FileInfo.Attributes = FileAttributes.Normal;
                FileInfo.Delete();
            }
            else if (IsDirectory)
            {
                DirectoryInfo.Delete(true);
            }
            Refresh();
        }

        public override bool Equals(object obj)
        {
            var other = obj as FileSystemPathInfo;
            return other != null && string.Equals(FullPath, other.FullPath, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(FullPath);
        }

        public override string ToString()
        {
            return FullPath;
        }
    }
}
