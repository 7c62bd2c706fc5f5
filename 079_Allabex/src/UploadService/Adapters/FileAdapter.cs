/*
 * Wraps disk access for the upload service: reading whole files or inclusive byte ranges, moving,
 * deleting and marking stored files, and handing opened files to the crypto checker taken from the
 * service at construction. Moves and deletes clear file attributes first and run through one retry
 * helper that repeats only on access denial, up to three tries 333 ms apart. Each crypto call
 * opens the file, passes the stream to the checker and closes it before returning, so no handle
 * outlives a call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Allabex.UploadService.Crypto;
using Allabex.WCF.UploadService.Common;

namespace Allabex.UploadService.Adapters
{
    /// <summary>
    /// File system store of the service: files under the storage folder, signatures checked by the
    /// service's crypto checker.
    /// </summary>
    public class FileAdapter : IDisposable
    {
        /// <summary>
        /// Taken once from the service in the constructor; every hash, signature and certificate
        /// call goes through it.
        /// </summary>
        private readonly ICryptoChecker cryptoChecker;

        public FileAdapter(UploadService service)
        {
            this.cryptoChecker = service.CryptoChecker;
        }

        public bool FileExist(string filePath)
        {
            // False for a missing path and also for a directory, since FileInfo reports only
            // files.
            return new FileInfo(filePath).Exists;
        }

        /// <summary>
        /// Null when there is no such file; FileName is the bare name.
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
        /// The byte range is inclusive at both ends and cut at the end of the file.
        /// </summary>
        public byte[] GetFileContent(string filePath, long beginByte, long endByte)
        {
            if (beginByte < 0)
                throw new ArgumentOutOfRangeException(nameof(beginByte));
            // endByte equal to beginByte - 1 is allowed and asks for zero bytes.
            if (endByte < beginByte - 1)
                throw new ArgumentOutOfRangeException(nameof(endByte));

            using (var fs = File.OpenRead(filePath))
            {
                fs.Position = beginByte;
                // Zero when beginByte lies past the end of the file, so the buffer is empty rather
                // than negative in size.
                long remaining = Math.Max(fs.Length - beginByte, 0);
                // Example: for a 10-byte file with begin 4 and end 7, 3 < 6 gives 4 bytes (4..7);
                // with end 20, 16 is not below 6, so the 6 remaining bytes 4..9 are read.
                long bufferSize = (endByte - beginByte < remaining) ? endByte - beginByte + 1 : remaining;
                byte[] buffer = new byte[bufferSize];
                int readQty = fs.Read(buffer, 0, buffer.Length);
                // One Read may return fewer bytes than asked, so the result is cut to what was
                // actually read.
                return buffer.Take(readQty).ToArray();
            }
        }

        public Stream ReadFile(string filePath)
        {
            return File.OpenRead(filePath);
        }

        /// <summary>
        /// An existing target is replaced only with rewrite, else the move fails; the target
        /// folder is created.
        /// </summary>
        public void MoveFile(string srcFilePath, string destFilePath, bool rewrite)
        {
            // Clears read-only and other attributes on the source before it is moved.
            File.SetAttributes(srcFilePath, FileAttributes.Normal);

            var destFile = new FileInfo(destFilePath);
            if (destFile.Exists)
            {
                if (rewrite)
                {
                    // Clearing the attributes first lets Delete remove a read-only target.
                    UnauthorizedActionRepeat(3, 333, () =>
                    {
                        destFile.Attributes = FileAttributes.Normal;
                        destFile.Delete();
                    });
                }
                else
                    throw new InvalidOperationException(
                        $"Файл \"{Path.GetFileName(destFilePath)}\" уже существует на сервере.");
            }

            var fileDir = Path.GetDirectoryName(destFilePath);
            UnauthorizedActionRepeat(3, 333, () =>
            {
                Directory.CreateDirectory(fileDir);
                // The folder call sits inside the retry with the move, so a denied move repeats it
                // too; CreateDirectory does nothing when the folder exists.
                File.Move(srcFilePath, destFilePath);
            });
            // The FileInfo state was cached before the move; Refresh reloads it for the moved file
            // before its attributes are reset.
            destFile.Refresh();
            destFile.Attributes = FileAttributes.Normal;
        }

        public void DeleteFile(string filePath)
        {
            var file = new FileInfo(filePath);
            // A missing file is skipped without an error.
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
            new FileInfo(filePath).IsReadOnly = readOnly;
        }

        /// <summary>
        /// Retries only on access denial, up to count times with timeout milliseconds between.
        /// </summary>
        private void UnauthorizedActionRepeat(int count, int timeout, Action action)
        {
            // With count 3, denials on tries 1 and 2 each sleep timeout ms; a denial on try 3
            // fails the filter and reaches the caller. Any other exception passes through on the
            // first try.
            for (int i = 1; ; i++)
            {
                try
                {
                    action();
                    return;
                }
                catch (UnauthorizedAccessException) when (i < count)
                {
                    Thread.Sleep(timeout);
                }
            }
        }

        public string GetFileHash(string filePath, string hashAlgOid)
        {
            using (var fs = File.OpenRead(filePath))
            {
                // The stream is closed once the checker returns, so the checker must finish
                // reading within the call.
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
        /// The detached signature is read from its own file; both files stay open until the check
        /// returns.
        /// </summary>
        public IDictionary<string, string> CheckFileSign(string filePath, string signPath, IDictionary<string, string> checkParams)
        {
            using (var fs = File.OpenRead(filePath))
            using (var signFs = File.OpenRead(signPath))
            {
                return cryptoChecker.CheckStream(fs, signFs, checkParams);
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

        /// <summary>
        /// Nothing is held open between calls.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
