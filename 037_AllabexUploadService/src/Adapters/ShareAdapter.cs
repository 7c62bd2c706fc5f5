/*
 * Gives the upload service file operations on a remote share, plus signature checks on files read
 * from it. The constructor splits the configured storage location URI: its fragment becomes the
 * share name, and the rest builds the connection parameters and the share client. File methods
 * pass straight to that client. The crypto methods open read streams on the share, hand them to
 * the service's crypto checker and close them once it returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Allabex.ShareService.Client;
using Allabex.UploadService.Crypto;
using Allabex.WCF.Common;
using Allabex.WCF.UploadService.Common;

namespace Allabex.UploadService.Adapters
{
    public class ShareAdapter
    {
        #region Fields

        private UploadService service;

        private ShareServiceClient shareClient;
        private ICryptoChecker cryptoChecker;

        private string _shareName;
        private ConnectionParams connParams;

        #endregion

        #region Constructors

        public ShareAdapter(UploadService service)
        {
            this.service = service;
            cryptoChecker = service.CryptoChecker;

            UriBuilder uriBuilder = new UriBuilder(service.Settings.StorageLocation);
            ShareName = uriBuilder.Fragment.TrimStart('#');
            uriBuilder.Fragment = "";
            connParams = new ConnectionParams(uriBuilder.Uri);
            shareClient = new ShareServiceClient(connParams.Address.ToString());
        }

        #endregion

        #region Properties

        public ConnectionParams ConnectionParams
        {
            get { return connParams; }
        }

        public string ShareName
        {
            get { return _shareName; }
            private set { _shareName = value; }
        }

        #endregion

        #region Public members

        #region ShareServiceClient proxy

        public void Login(NetworkCredential credentials)
        {
            shareClient.UseShare(ShareName, credentials.UserName, credentials.Password);
        }

        public bool FileExist(string fileLink)
        {
            return shareClient.File.Exists(fileLink);
        }

        public void DeleteFile(string fileLink)
        {
            shareClient.File.Delete(fileLink);
        }

        /// <summary>
        /// Overwriting is a delete followed by a write: with rewrite false, an existing file raises
        /// InvalidOperationException and nothing is written. The source is copied from its current
        /// position to its end.
        /// </summary>
        public void SaveFile(Stream sourceStream, string fileLink, bool rewrite)
        {
            if (shareClient.File.Exists(fileLink))
            {
                if (rewrite)
                    shareClient.File.Delete(fileLink);
                else
                    throw new InvalidOperationException(String.Format("Файл \"{0}\" уже существует на общем ресурсе.", fileLink));
            }

            using (Stream fileStream = shareClient.File.OpenWrite(fileLink))
            {
                sourceStream.CopyTo(fileStream);
            }
        }


        public Stream ReadFile(string fileLink)
        {
            return shareClient.File.OpenRead(fileLink);
        }

        /// <summary>
        /// Both bounds are inclusive: beginByte 0 and endByte 99 give a length of 100 bytes, while
        /// an endByte below beginByte gives a length of zero or less.
        /// </summary>
        public byte[] GetFileContent(string fileLink, long beginByte, long endByte)
        {
            long fileLength = endByte - beginByte + 1;
            return shareClient.File.ReadBytes(fileLink, beginByte, fileLength);
        }

        /// <summary>
        /// Returns null rather than throwing when the file is missing. A file found on the share
        /// counts as fully loaded, calcChecksum is passed through to the share's file info call,
        /// and the name is the last segment of the link.
        /// </summary>
        public TransferFileInfo GetFileInfo(string fileLink, bool calcChecksum)
        {
            if (!shareClient.File.Exists(fileLink))
                return null;
            var remoteFileInfo = shareClient.File.FileInfo(fileLink, calcChecksum);
            return new TransferFileInfo
            {
                LoadCompleted = true,
                FileName = Path.GetFileName(fileLink),
                Size = remoteFileInfo.Length,
                Checksum = remoteFileInfo.Checksum
            };
        }

        /// <summary>
        /// Moves a draft into place on the share, applying the same overwrite rule as SaveFile to
        /// the target link.
        /// </summary>
        public void SaveDraftFile(string fileLink, string newFileLink, bool rewrite)
        {
            if (shareClient.File.Exists(newFileLink))
            {
                if (rewrite)
                    shareClient.File.Delete(newFileLink);
                else
                    throw new InvalidOperationException(String.Format("Файл \"{0}\" уже существует на общем ресурсе.", newFileLink));
            }
            shareClient.File.Move(fileLink, newFileLink);
        }

        #endregion

        #region UploadService functions

        /// <summary>
        /// The stream stays open only for the checker call, so the checker must finish reading it
        /// before it returns.
        /// </summary>
        public IDictionary<String, String> CheckFileSign(string fileLink, IDictionary<String, String> checkParams)
        {
            using (var fileStream = shareClient.File.OpenRead(fileLink))
            {
                return cryptoChecker.CheckStream(fileStream, checkParams);
            }
        }

        /// <summary>
        /// Detached-signature variant: the data file and the signature file are opened together,
        /// and both are closed after the check.
        /// </summary>
        public IDictionary<String, String> CheckFileSign(string fileLink, string signLink, IDictionary<String, String> checkParams)
        {
            using (var fileStream = shareClient.File.OpenRead(fileLink))
            using (var signStream = shareClient.File.OpenRead(signLink))
            {
                return cryptoChecker.CheckStream(fileStream, signStream, checkParams);
            }
        }

        /// <summary>
        /// The hash algorithm is named by OID and passed to the checker unchanged.
        /// </summary>
        public string GetFileHash(string fileLink, string hashAlgOid)
        {
            using (var fileStream = shareClient.File.OpenRead(fileLink))
            {
                return cryptoChecker.GetHash(fileStream, hashAlgOid);
            }
        }

        public IDictionary<String, string> GetCertInfoFile(string fileLink, IDictionary<String, String> args)
        {
            using (var fileStream = shareClient.File.OpenRead(fileLink))
            {
                return cryptoChecker.GetCertInfoFile(fileStream, args);
            }
        }

        public IDictionary<String, String> AssembleSignature(string fileLink, IDictionary<String, String> args)
        {
            using (var fileStream = shareClient.File.OpenRead(fileLink))
            {
                return cryptoChecker.AssembleSignature(fileStream, args);
            }
        }

        #endregion

        #endregion
    }
}
