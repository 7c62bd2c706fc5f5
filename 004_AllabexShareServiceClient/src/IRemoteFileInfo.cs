/*
 * Metadata for a remote file. Checksum is requested through the calcChecksum flag of FileInfo or
 * GetFileInfos. Refresh reloads every property from the server.
 */
using System;
using System.IO;

namespace Allabex.ShareService.Client
{
    public interface IRemoteFileInfo
    {
        FileAttributes Attributes { get; set; }

        DateTime CreationTime { get; set; }

        string DirectoryName { get; set; }

        bool Exists { get; set; }
        
        string Extension { get; set; }
        
        string FullName { get; set; }
        
        bool IsReadOnly { get; set; }
        
        DateTime LastAccessTime { get; set; }
        
        DateTime LastWriteTime { get; set; }
        
        long Length { get; set; }
        
        string Name { get; set; }

        string Checksum { get; set; }

        void Refresh();
    }
}
