using System;
using System.IO;
using System.Runtime.Serialization;

namespace Allabex.WCF.UpdateService.Common
{
    /// <summary>
    /// A file or directory of an update, named relative to the version folder. Two items are
    /// equal when they name the same path (ignoring case) of the same kind and, for files, have
    /// the same size and checksum.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://updates.example")]
    public class UpdateItemInfo
    {
        private string m_baseDir;

        public UpdateItemInfo()
        {
        }

        public UpdateItemInfo(string fullName)
            : this(fullName, true)
        {
        }

        /// <summary>
        /// The item of a file or folder on the disk; the checksum of a file is computed only
        /// when asked for.
        /// </summary>
        public UpdateItemInfo(string fullName, bool calcChecksum)
        {
            Path = System.IO.Path.GetFullPath(fullName);
            RelativeName = System.IO.Path.GetFileName(Path);
            var file = new FileInfo(Path);
            var dir = new DirectoryInfo(Path);
            IsFile = file.Exists;
            IsDirectory = dir.Exists;
            Exists = IsFile || IsDirectory;
            FileSystemInfo info = IsFile ? file : dir;
            if (Exists)
            {
                CreationTime = info.CreationTime;
                LastWriteTime = info.LastWriteTime;
                Attributes = info.Attributes;
            }
            if (IsFile)
            {
                Size = file.Length;
                if (calcChecksum)
                    Checksum = UpdateUtils.CalcChecksum(Path);
            }
        }

        /// <summary>
        /// The folder the item's name is relative to; setting it names the item relative to it.
        /// </summary>
        public string BaseDir
        {
            get { return m_baseDir; }
            set
            {
                m_baseDir = value;
                string basePath = System.IO.Path.GetFullPath(value).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
                if (Path != null && Path.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                    RelativeName = Path.Substring(basePath.Length);
            }
        }

        [DataMember]
        public string RelativeName { get; set; }

        /// <summary>
        /// The full local path of the item (set when a folder is scanned).
        /// </summary>
        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public bool Exists { get; set; }

        [DataMember]
        public bool IsFile { get; set; }

        [DataMember]
        public bool IsDirectory { get; set; }

        /// <summary>
        /// True for an item described by a source (server, database, folder of versions) rather
        /// than found on the local disk.
        /// </summary>
        [DataMember]
        public bool IsExternal { get; set; }

        [DataMember]
        public long Size { get; set; }

        [DataMember]
        public DateTime CreationTime { get; set; }

        [DataMember]
        public DateTime LastWriteTime { get; set; }

        [DataMember]
        public FileAttributes Attributes { get; set; }

        /// <summary>
        /// The file version of an executable or library; null for other items.
        /// </summary>
        [DataMember]
        public Version Version { get; set; }

        /// <summary>
        /// The MD5 of the content, 32 lowercase hex characters.
        /// </summary>
        [DataMember]
        public string Checksum { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as UpdateItemInfo;
            if (other == null)
                return false;
            if (!string.Equals(RelativeName, other.RelativeName, StringComparison.OrdinalIgnoreCase) || IsDirectory != other.IsDirectory)
                return false;
            if (IsDirectory)
                return true;
            return Size == other.Size && string.Equals(Checksum ?? string.Empty, other.Checksum ?? string.Empty, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(RelativeName ?? string.Empty);
        }

        public override string ToString()
        {
            return RelativeName;
        }
    }
}
