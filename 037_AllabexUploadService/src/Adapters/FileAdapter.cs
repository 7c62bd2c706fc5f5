/*
 * Performs the local-disk and network-share side of file transfers: opening authenticated share
 * connections, reading whole files or byte ranges, moving and deleting files with retries when
 * access is denied, storing thumbnails as hidden files, and passing file streams to the service's
 * crypto checker for hashing and signature work. Connections opened through the adapter build up
 * in one list and are closed together by CloseNetworkConnections or Dispose. A caller therefore
 * opens the share first, works on paths under it, and then disposes the adapter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Allabex.WCF.Common;
using Allabex.WCF.UploadService.Common;

namespace Allabex.UploadService.Adapters
{
    public class FileAdapter : IDisposable
    {
        /// <summary>
        /// Holds every connection opened by OpenNetworkConnection until CloseNetworkConnections or
        /// Dispose, so the share stays reachable for the adapter's file calls in between.
        /// </summary>
        private List<NetworkConnection> networkConnections = new List<NetworkConnection>();
        private UploadService service;
        /// <summary>
        /// Taken from the service once at construction; every hash, signature and certificate
        /// method below delegates to it.
        /// </summary>
        private Crypto.ICryptoChecker cryptoChecker;

        public FileAdapter(UploadService service)
        {
            this.service = service;
            this.cryptoChecker = service.CryptoChecker;
        }

        public void OpenNetworkConnection(string networkPath, NetworkCredential credentials)
        {
            if (networkPath == null)
                throw new ArgumentNullException("networkPath");
            if (credentials == null)
                throw new ArgumentNullException("credentials");
            // Only UNC paths beginning with two backslashes pass, such as \\server\share; a drive
            // path like C:\data raises FormatException before any connection is attempted.
            if (!networkPath.StartsWith(@"\\"))
                throw new FormatException("Путь не является сетевым.");

            networkConnections.Add(NetworkConnection.Open(networkPath, credentials));
        }

        public void CloseNetworkConnections()
        {
            // Each connection is disposed inside its own try, so one failing close does not leave
            // the others open; the list is then emptied, which makes a second call do nothing.
            networkConnections.ForEach(conn =>
            {
                try { conn.Dispose(); }
                catch { }
            });
            networkConnections.Clear();
        }

        public bool FileExist(string filePath)
        {
            var fi = new FileInfo(filePath);
            return fi.Exists;
        }

        /// <summary>
        /// Returns null rather than throwing when the file is missing; an existing file is reported
        /// with LoadCompleted set and its bare name without the directory.
        /// </summary>
        public TransferFileInfo GetFileInfo(string filePath, bool calcChecksum)
        {
            if (!File.Exists(filePath))
                return null;
            return new TransferFileInfo(filePath, calcChecksum)
            {
                LoadCompleted = true,
                FileName = Path.GetFileName(filePath)
            };
        }

        /// <summary>
        /// endByte is inclusive, and endByte equal to beginByte minus one asks for an empty result.
        /// On a 100-byte file, begin 10 and end 19 leave 90 bytes remaining and give a 10-byte
        /// buffer; on a 15-byte file only 5 remain, so the buffer is 5 bytes; a begin past the end
        /// gives 0.
        /// </summary>
        public byte[] GetFileContent(string filePath, long beginByte, long endByte)
        {
            if (beginByte < 0)
                throw new ArgumentOutOfRangeException("beginByte");
            if (endByte < beginByte - 1)
                throw new ArgumentOutOfRangeException("endByte");

            using (var fs = File.OpenRead(filePath))
            {
                fs.Position = beginByte;
                long remaining = Math.Max(fs.Length - beginByte, 0);
                long bufferSize = (endByte - beginByte < remaining) ? endByte - beginByte + 1 : remaining;
                byte[] buffer = new byte[bufferSize];

                // A single Read may return fewer bytes than requested, so the result is cut to
                // readQty instead of keeping trailing zeros.
                int readQty = fs.Read(buffer, 0, buffer.Length);
                return buffer.Take(readQty).ToArray();
            }
        }

        /// <summary>
        /// The returned stream is open, and disposing it is left to the caller.
        /// </summary>
        public Stream ReadFile(string filePath)
        {
            return File.OpenRead(filePath);
        }

        public void MoveFile(string srcFilePath, string destFilePath, bool rewrite)
        {
            File.SetAttributes(srcFilePath, FileAttributes.Normal);

            var destFile = new FileInfo(destFilePath);
            // With rewrite false an existing destination raises InvalidOperationException naming
            // the file; with rewrite true it is deleted under the same access-denied retries used
            // for the move.
            if (destFile.Exists)
            {
                if (rewrite)
                {
                    UnauthorizedActionRepeat(3, 333, () =>
                    {
                        destFile.Attributes = FileAttributes.Normal;
                        destFile.Delete();
                    });
                }
                else
                    throw new InvalidOperationException(
                        string.Format("Файл \"{0}\" уже существует на сервере.", Path.GetFileName(destFilePath)));
            }

            var fileDir = Path.GetDirectoryName(destFilePath);
            // CreateDirectory does nothing for a directory that already exists, so repeating both
            // steps on a retry is harmless.
            UnauthorizedActionRepeat(3, 333, () =>
            {
                Directory.CreateDirectory(fileDir);
                File.Move(srcFilePath, destFilePath);
            });
            // FileInfo keeps the state it read before the move, so Refresh is needed before the
            // new file's attributes are set.
            destFile.Refresh();
            destFile.Attributes = FileAttributes.Normal;
        }

        public void DeleteFile(string filePath)
        {
            // A missing file is ignored. An existing one first has its attributes cleared, because
            // FileInfo.Delete refuses a read-only file.
            var file = new FileInfo(filePath);
            if (file.Exists)
            {
                UnauthorizedActionRepeat(3, 333, () =>
                {
                    file.Attributes = FileAttributes.Normal;
                    file.Delete();
                });
            }
        }

        public void SetReadOnly(string filePath, bool readOnly = true)
        {
            FileInfo file = new FileInfo(filePath);
            file.IsReadOnly = readOnly;
        }

        /// <summary>
        /// Runs action up to count times and sleeps timeout milliseconds after each
        /// UnauthorizedAccessException; any other exception ends the loop at once. The last failure
        /// is rethrown, so with 3 and 333 a file that stays locked costs three attempts and about a
        /// second of sleeping before the error surfaces.
        /// </summary>
        private void UnauthorizedActionRepeat(int count, int timeout, Action action)
        {
            Exception ex = null;
            for (int i = 0; i < count; i++)
            {
                try
                {
                    action();
                    ex = null;
                    break;
                }
                catch (Exception err)
                {
                    ex = err;
                    if (err is UnauthorizedAccessException)
                        Thread.Sleep(timeout);
                    else
                        break;
                }
            }

            if (ex != null)
                throw ex;
        }

        /// <summary>
        /// Returns null when no thumbnail file exists at the path.
        /// </summary>
        public Thumbnail GetThumbnail(string thumbFilePath)
        {
            var file = new FileInfo(thumbFilePath);
            if (file.Exists)
            {
                return Thumbnail.LoadFromFile(file.FullName);
            }

            return null;
        }

        /// <summary>
        /// When the generator returns null, nothing is written. Otherwise an existing thumbnail
        /// file is reset to Normal attributes before being overwritten, and after saving, the
        /// refreshed attributes are passed through Add with Hidden.
        /// </summary>
        public Thumbnail GenerateThumbnail(string srcFilePath, string thumbFilePath, int thumbSize, string tempDir)
        {
            Thumbnail result = null;
            var file = new FileInfo(thumbFilePath);
            var generator = new ThumbnailGenerator() { TempDir = tempDir };
            result = generator.CreateThumbnail(srcFilePath, thumbSize);
            if (result != null)
            {
                if (file.Exists)
                    file.Attributes = System.IO.FileAttributes.Normal;
                result.SaveToFile(file.FullName);
                file.Refresh();
                file.Attributes = file.Attributes.Add(System.IO.FileAttributes.Hidden);
            }
            return result;
        }

        /// <summary>
        /// Applies the same save-then-hide sequence as GenerateThumbnail to a thumbnail that has
        /// already been built.
        /// </summary>
        public void SaveThumbnail(Thumbnail thumb, string thumbFilePath)
        {
            var file = new FileInfo(thumbFilePath);
            if (file.Exists)
                file.Attributes = System.IO.FileAttributes.Normal;
            thumb.SaveToFile(thumbFilePath);
            file.Refresh();
            file.Attributes = file.Attributes.Add(System.IO.FileAttributes.Hidden);
        }

        /// <summary>
        /// The file stream is opened and closed around the checker call, so the checker must be
        /// done with it before returning; the same holds for the signature and certificate methods
        /// below.
        /// </summary>
        public string GetFileHash(string filePath, string hashAlgOid)
        {
            using (var fs = File.OpenRead(filePath))
            {
                return cryptoChecker.GetHash(fs, hashAlgOid);
            }
        }

        public IDictionary<string, string> CheckFileSign(string filePath, IDictionary<string, string> checkParams)
        {
            using (var fs = File.OpenRead(filePath))
            {
                return cryptoChecker.CheckStream(fs, checkParams);
            }
        }

        /// <summary>
        /// This overload takes a separate signature file: both streams are opened read-only, and
        /// both are closed once the check returns.
        /// </summary>
        public IDictionary<string, string> CheckFileSign(string filePath, string signPath, IDictionary<string, string> checkParams)
        {
            using (var fs = File.OpenRead(filePath))
            {
                using (var signFs = File.OpenRead(signPath))
                {
                    return cryptoChecker.CheckStream(fs, signFs, checkParams);
                }                
            }
        }

        public IDictionary<string, string> GetCertInfoFile(string filePath, IDictionary<string, string> args)
        {
            using (var fs = File.OpenRead(filePath))
            {
                return cryptoChecker.GetCertInfoFile(fs, args);
            }
        }

        public IDictionary<string, string> AssembleSignature(string filePath, IDictionary<string, string> args)
        {
            using (var fs = File.OpenRead(filePath))
            {
                return cryptoChecker.AssembleSignature(fs, args);
            }
        }

        #region IDisposable Members

        // Flag: Has Dispose already been called?
        bool disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Connections are closed only on the Dispose path. From the finalizer, other managed
        /// objects may already have been finalized, so only the flag is set.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposed)
                return;
            if (disposing)
                CloseNetworkConnections();
            disposed = true;
        }

        ~FileAdapter()
        {
            Dispose(false);
        }

        #endregion
    }

}
