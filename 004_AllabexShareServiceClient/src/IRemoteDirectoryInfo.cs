/*
 * Metadata for a remote directory, with settable properties; GetDirectoryInfos returns
 * deserialized instances, and DirectoryInfo refreshes one before returning it.
 */
using System;
using System.IO;

namespace Allabex.ShareService.Client
{
    public interface IRemoteDirectoryInfo
    {
        FileAttributes Attributes { get; set; }

        DateTime CreationTime { get; set; }

        bool Exists { get; set; }

        string Extension { get; set; }

        string FullName { get; set; }

        DateTime LastAccessTime { get; set; }

        DateTime LastWriteTime { get; set; }

        string Name { get; set; }

        void Refresh();
    }
}
