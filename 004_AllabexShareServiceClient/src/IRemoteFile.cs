/*
 * File operations on the current remote share, shaped like System.IO.File. RemoteFile carries out
 * each member as a request to the File controller. OpenRead, OpenWrite and OpenText are the
 * exceptions: they return objects that keep their request open until the caller disposes them.
 */
using System;
using System.IO;
using System.Text;

namespace Allabex.ShareService.Client
{
    public interface IRemoteFile
    {
        IRemoteFileInfo FileInfo(string path, bool calcChecksum);

        void AppendAllLines(string path, string[] contents, Encoding encoding);

        void AppendAllText(string path, string contents, Encoding encoding);

        void Copy(string sourceFileName, string destFileName, bool overwrite = false);

        void Decrypt(string path);

        void Delete(string path);

        void Encrypt(string path);

        bool Exists(string path);

        FileAttributes GetAttributes(string path);

        DateTime GetCreationTime(string path);

        DateTime GetLastAccessTime(string path);

        DateTime GetLastWriteTime(string path);

        void Move(string sourceFileName, string destFileName);

        /// <summary>
        /// The returned stream owns an open request, so the caller must dispose it.
        /// </summary>
        Stream OpenRead(string path);

        StreamReader OpenText(string path, Encoding encoding);

        Stream OpenWrite(string path);

        /// <summary>
        /// Reads a range that starts at beginByte. When lenght is null, no length field is sent at
        /// all.
        /// </summary>
        byte[] ReadBytes(string path, long beginByte, Int64? lenght);

        byte[] ReadAllBytes(string path);

        string[] ReadAllLines(string path, Encoding encoding);

        string ReadAllText(string path, Encoding encoding);

        void Replace(string sourceFileName, string destFileName, string backupFileName, bool ignoreMetadataErrors = false);

        void WriteAllBytes(string path, byte[] bytes);

        void WriteAllLines(string path, string[] contents, Encoding encoding);

        void WriteAllText(string path, string contents, Encoding encoding);
    }
}
