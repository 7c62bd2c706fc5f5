/*
 * Directory operations on the current remote share, shaped like System.IO.Directory;
 * RemoteDirectory carries out each member as one request to the service's Directory controller.
 */
using System;
using System.IO;

namespace Allabex.ShareService.Client
{
    public interface IRemoteDirectory
    {
        /// <summary>
        /// Returns an info object that has already been refreshed, so the call costs one round
        /// trip.
        /// </summary>
        IRemoteDirectoryInfo DirectoryInfo(string path);

        IRemoteDirectoryInfo CreateDirectory(string path);

        void Delete(string path, bool recursive = false);

        bool Exists(string path);

        DateTime GetCreationTime(string path);

        string[] GetDirectories(string path, string searchPattern, SearchOption searchOption);

        IRemoteDirectoryInfo[] GetDirectoryInfos(string path, string searchPattern, SearchOption searchOption);

        string[] GetFiles(string path, string searchPattern, SearchOption searchOption);

        IRemoteFileInfo[] GetFileInfos(string path, string searchPattern, SearchOption searchOption, bool calcChecksum = false);

        DateTime GetLastAccessTime(string path);

        DateTime GetLastWriteTime(string path);

        void Move(string sourceDirName, string destDirName);
    }
}
