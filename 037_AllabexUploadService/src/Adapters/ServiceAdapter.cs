/*
 * Wraps the remote upload service client. Each public method builds a fresh client from the shared
 * connection parameters, makes exactly one call and disposes the client on return. Only the
 * upload-related calls attach the caller's credentials: the pre-check, uploads, the query for an
 * unfinished upload and temp-file cleanup; every other call connects with null credentials. An
 * exception thrown by the call itself is wrapped in a RemoteServiceException whose message
 * includes the connection parameters, while errors raised while constructing or disposing the
 * client fall outside the try and surface unwrapped.
 */
using System;
using System.Collections.Generic;
using Allabex.WCF.Common;
using Allabex.WCF.UploadService.Common;

namespace Allabex.UploadService.Adapters
{
    public class ServiceAdapter
    {
        private UploadService service;
        /// <summary>
        /// Built once from the service's configured storage location and reused for every client;
        /// its text also goes into every wrapped error message.
        /// </summary>
        private ConnectionParams connParams;

        public ServiceAdapter(UploadService service)
        {
            this.service = service;
            this.connParams = new ConnectionParams(service.Settings.StorageLocation);
        }

        public ConnectionParams ConnectionParams
        {
            get { return connParams; }
        }

        #region Wcf Service Client methods

        /// <summary>
        /// Succeeds when a client can be constructed and disposed. No service method is invoked,
        /// and a failure here is not wrapped in RemoteServiceException.
        /// </summary>
        public void TestConnect()
        {
            using (OpenServiceConnection()) { }
        }

        /// <summary>
        /// Nothing is cached, so each call makes a fresh round trip for the server's limit.
        /// </summary>
        public long GetMaxUploadFileSize()
        {
            using (var client = OpenServiceConnection())
            {
                try
                {
                    return client.MaxUploadFileSize();
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        /// <summary>
        /// The server's clock value is returned exactly as the client delivers it, with no
        /// conversion in this method.
        /// </summary>
        public DateTime GetServerDateTime()
        {
            using (var client = OpenServiceConnection())
            {
                try
                {
                    return client.GetServerDateTime();
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        public string GetServiceVersion()
        {
            using (var client = OpenServiceConnection())
            {
                try
                {
                    return client.GetServiceVersion();
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        /// <summary>
        /// fileLink is a service-side reference passed through as-is, unlike the local path taken
        /// by FileAdapter.FileExist.
        /// </summary>
        public bool FileExist(string fileLink)
        {
            using (var client = OpenServiceConnection())
            {
                try
                {
                    return client.FileExist(fileLink);
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        /// <summary>
        /// This is the remote counterpart of FileAdapter.GetFileInfo; calcChecksum is forwarded
        /// unchanged.
        /// </summary>
        public TransferFileInfo GetFileInfo(string fileLink, bool calcChecksum)
        {
            using (var client = OpenServiceConnection())
            {
                try
                {
                    return client.GetFileInfo(fileLink, calcChecksum);
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        /// <summary>
        /// The credentials go on the client because the call itself carries only the file name.
        /// </summary>
        public TransferFileInfo GetUploadUncompletedFileInfo(CredentialInfo credentials, string fileName)
        {
            using (var client = OpenServiceConnection(credentials))
            {
                try
                {
                    return client.GetUploadUncompletedFileInfo(fileName);
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        /// <summary>
        /// The byte range and the zip flag are forwarded untouched; FileAdapter.GetFileContent
        /// takes the same pair of positions for local files.
        /// </summary>
        public FilePartContent DownloadFileContent(string fileLink, long beginByte, long endByte, bool zip)
        {
            using (var client = OpenServiceConnection())
            {
                try
                {
                    return client.DownloadFileContent(fileLink, beginByte, endByte, zip);
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        /// <summary>
        /// The client is disposed as this method returns, while the stream it produced is handed
        /// back to the caller.
        /// </summary>
        public System.IO.Stream ReadFile(string fileLink)
        {
            using (var client = OpenServiceConnection())
            {
                try
                {
                    return client.DownloadFileStream(fileLink, false);
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        /// <summary>
        /// The result of this credential-bearing check is returned unchanged to the caller before
        /// an upload.
        /// </summary>
        public string CheckBeforeUploadFile(CredentialInfo credentials, UploadFileParams uploadFileParams)
        {
            using (var client = OpenServiceConnection(credentials))
            {
                try
                {
                    return client.CheckBeforeUploadFile(uploadFileParams);
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        /// <summary>
        /// The draft argument is passed through to the client.
        /// </summary>
        public string UploadFile(CredentialInfo credentials, string localFile, bool rewrite, bool zip, bool draft)
        {
            // The caller's credentials travel with the upload, as with the other upload-related
            // calls.
            using (var client = OpenServiceConnection(credentials))
            {
                try
                {
                    // The last argument is the draft parameter.
                    return client.UploadFile(localFile, rewrite, zip, draft);
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        /// <summary>
        /// As with UploadFile, draft is passed through to the client.
        /// </summary>
        public FileLink UploadFileContent(CredentialInfo credentials, TransferFileInfo transferInfo, FilePartContent filePart, bool rewrite, bool draft)
        {
            // Sends one part, described by filePart, of the transfer identified by transferInfo,
            // using the caller's credentials.
            using (var client = OpenServiceConnection(credentials))
            {
                try
                {
                    return client.UploadFileContent(transferInfo, filePart, rewrite, draft);
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        /// <summary>
        /// Connects without credentials, unlike the upload calls that take a draft flag.
        /// </summary>
        public string SaveDraftFile(string fileLink, bool rewrite)
        {
            using (var client = OpenServiceConnection())
            {
                try
                {
                    return client.SaveDraftFile(fileLink, rewrite);
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        /// <summary>
        /// Connects without credentials and returns nothing; any service failure arrives as
        /// RemoteServiceException.
        /// </summary>
        public void DeleteFile(string fileLink)
        {
            using (var client = OpenServiceConnection())
            {
                try
                {
                    client.DeleteFile(fileLink);
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        /// <summary>
        /// Passes the whole transfer description, so the server can find the temporary files
        /// belonging to it; credentials are attached.
        /// </summary>
        public void DeleteTempFiles(CredentialInfo credentials, TransferFileInfo fileInfo)
        {
            using (var client = OpenServiceConnection(credentials))
            {
                try
                {
                    client.DeleteServerTempFiles(fileInfo);
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        /// <summary>
        /// Thumbnail calls mirror FileAdapter's local methods but work on server files addressed by
        /// fileLink.
        /// </summary>
        public Thumbnail GetThumbnail(string fileLink)
        {
            using (var client = OpenServiceConnection())
            {
                try
                {
                    return client.GetThumbnail(fileLink);
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        public Thumbnail GenerateThumbnail(string fileLink, int thumbSize)
        {
            using (var client = OpenServiceConnection())
            {
                try
                {
                    return client.GenerateThumbnail(fileLink, thumbSize);
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        /// <summary>
        /// The server's boolean answer is returned as-is, with no interpretation here.
        /// </summary>
        public bool UploadThumbnail(Thumbnail thumb, string fileLink)
        {
            using (var client = OpenServiceConnection())
            {
                try
                {
                    return client.UploadThumbnail(thumb, fileLink);
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        /// <summary>
        /// The signature and certificate calls from here down forward their dictionaries unchanged
        /// and connect without credentials.
        /// </summary>
        public IDictionary<string, string> AssembleSignature(string fileLink, IDictionary<string, string> args)
        {
            using (var client = OpenServiceConnection())
            {
                try
                {
                    return client.AssembleSignature(fileLink, args);
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        public IDictionary<string, string> GetFeatureList()
        {
            using (var client = OpenServiceConnection())
            {
                try
                {
                    return client.GetFeatureList();
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        public string GetFileHash(string fileLink, string hashAlgOid)
        {
            using (var client = OpenServiceConnection())
            {
                try
                {
                    return client.GetFileHash(fileLink, hashAlgOid);
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        public IDictionary<string, string> CheckFileSign(string fileLink, IDictionary<string, string> checkParams)
        {
            using (var client = OpenServiceConnection())
            {
                try
                {
                    return client.CheckFileSign(fileLink, checkParams);
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        public IDictionary<string, string> CheckFileSign(string fileLink, string signLink, IDictionary<string, string> checkParams)
        {
            using (var client = OpenServiceConnection())
            {
                try
                {
                    return client.CheckFileSign(fileLink, signLink, checkParams);
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        /// <summary>
        /// Takes no file link; all input travels in checkParams.
        /// </summary>
        public IDictionary<string, string> CheckDataSign(IDictionary<string, string> checkParams)
        {
            using (var client = OpenServiceConnection())
            {
                try
                {
                    return client.CheckDataSign(checkParams);
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        public IDictionary<string, string> GetCertInfoFile(string fileLink, IDictionary<string, string> args)
        {
            using (var client = OpenServiceConnection())
            {
                try
                {
                    return client.GetCertInfoFile(fileLink, args);
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        public IDictionary<string, string> GetCertInfo(IDictionary<string, string> args)
        {
            using (var client = OpenServiceConnection())
            {
                try
                {
                    return client.GetCertInfo(args);
                }
                catch (Exception ex)
                {
                    throw CatchServiceException(ex);
                }
            }
        }

        /// <summary>
        /// Builds the wrapper but does not throw it: callers write throw CatchServiceException(ex),
        /// so every catch path visibly ends in a throw. The message embeds ConnectionParams through
        /// its string form, and the original exception is kept as InnerException.
        /// </summary>
        private RemoteServiceException CatchServiceException(Exception ex)
        {
            return new RemoteServiceException(
                 string.Format("Ошибка обращения к сервису \"{0}\".", ConnectionParams), ex);
        }

        #endregion

        #region Wcf Service Client connect methods

        private Allabex.WCF.UploadService.Client.UploadService OpenServiceConnection()
        {
            return OpenServiceConnection(null);
        }

        /// <summary>
        /// credentials may be null; the parameterless overload passes null for calls that need no
        /// caller identity.
        /// </summary>
        private Allabex.WCF.UploadService.Client.UploadService OpenServiceConnection(CredentialInfo credentials)
        {
            var client = new Allabex.WCF.UploadService.Client.UploadService(ConnectionParams);
            client.Credentials = credentials;
            return client;
        }
        #endregion

    }

}
