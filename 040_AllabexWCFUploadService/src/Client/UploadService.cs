/*
 * Wraps a single WCF channel to a remote upload service and exposes typed methods that all go
 * through the remote ExecuteMethod. Each call sends [Credentials, arguments...] as one
 * binary-serialized array, then deserializes the reply. A reply that holds an Exception is thrown
 * on the caller's thread. Dispose closes the factory, or aborts it when faulted.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceModel;
using Allabex.WCF.Common;
using Allabex.WCF.UploadService.Common;

namespace Allabex.WCF.UploadService.Client
{
    /// <summary>
    /// The client of another upload service, to which this one forwards its calls when its storage
    /// is UploadService: each call goes through the remote ExecuteMethod, its parameters packed with
    /// the caller's credentials first, and an exception sent back is thrown here.
    /// </summary>
    public class UploadService : IDisposable
    {
        private readonly ChannelFactory<IUploadService> factory;
        /// <summary>
        /// One channel is created in the constructor and reused for every call until Dispose.
        /// </summary>
        private readonly IUploadService channel;

        public UploadService(ConnectionParams connectionParams)
        {
            ConnectionParams = connectionParams;
            // The timeout is given in seconds and applies to both sending and receiving.
            var binding = new BasicHttpBinding
            {
                MaxReceivedMessageSize = int.MaxValue,
                SendTimeout = TimeSpan.FromSeconds(connectionParams.Timeout),
                ReceiveTimeout = TimeSpan.FromSeconds(connectionParams.Timeout)
            };
            // Raising the array quota along with the message size lets large file parts come
            // through as byte arrays.
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            factory = new ChannelFactory<IUploadService>(binding, new EndpointAddress(connectionParams.Address.Uri));
            channel = factory.CreateChannel();
        }

        public ConnectionParams ConnectionParams { get; private set; }

        public CredentialInfo Credentials { get; set; }

        public long MaxUploadFileSize() { return (long)Execute("MaxUploadFileSize"); }

        public DateTime GetServerDateTime() { return (DateTime)Execute("GetServerDateTime"); }

        public bool FileExist(string fileLink) { return (bool)Execute("FileExist", fileLink); }

        public TransferFileInfo GetFileInfo(string fileLink) { return (TransferFileInfo)Execute("GetFileInfo", fileLink); }

        public TransferFileInfo GetUploadUncompletedFileInfo(string fileName) { return (TransferFileInfo)Execute("GetUploadUncompletedFileInfo", fileName); }

        public FilePartContent DownloadFileContent(string fileLink, long beginByte, long endByte, bool zip) { return (FilePartContent)Execute("DownloadFileContent", fileLink, beginByte, endByte, zip); }

        public string CheckBeforeUploadFile(UploadFileParams uploadFileParams) { return (string)Execute("CheckBeforeUploadFile", uploadFileParams); }

        public FileLink UploadFileContent(TransferFileInfo fileInfo, FilePartContent filePart, bool rewrite) { return (FileLink)Execute("UploadFileContent", fileInfo, filePart, rewrite); }

        public bool UploadThumbnail(Thumbnail thumb, string fileLink) { return (bool)Execute("UploadThumbnail", thumb, fileLink); }

        public Thumbnail GenerateThumbnail(string fileLink, int thumbSize) { return (Thumbnail)Execute("GenerateThumbnail", fileLink, thumbSize); }

        /// <summary>
        /// The string link is parsed into a FileLink here, so the remote method receives that type,
        /// not a string.
        /// </summary>
        public void DeleteFile(string fileLink) { Execute("DeleteFile", FileLink.Parse(fileLink)); }

        /// <summary>
        /// The remote method is named DeleteTempFiles, not the local name.
        /// </summary>
        public void DeleteServerTempFiles(TransferFileInfo fileInfo) { Execute("DeleteTempFiles", fileInfo); }

        /// <summary>
        /// Arguments are matched on the remote side by position, after the leading credentials.
        /// </summary>
        private object Execute(string methodName, params object[] args)
        {
            byte[] methodParams;
            using (var ms = new MemoryStream())
            {
                // Credentials go first even when null, so the arguments keep their positions.
                new BinaryFormatter().Serialize(ms, new object[] { Credentials }.Concat(args).ToArray());
                methodParams = ms.ToArray();
            }

            var data = channel.ExecuteMethod(methodName, methodParams);
            // An empty or null reply means the remote method had no result.
            if (data == null || data.Length == 0)
                return null;

            object result;
            using (var ms = new MemoryStream(data))
                result = new BinaryFormatter().Deserialize(ms);
            // A server-side failure arrives as a serialized Exception and is thrown here instead
            // of being returned.
            if (result is Exception)
                throw (Exception)result;
            return result;
        }

        public void Dispose()
        {
            // Closing a faulted factory would throw, so a faulted one is aborted instead.
            if (factory.State == CommunicationState.Faulted)
                factory.Abort();
            else
                factory.Close();
        }
    }
}
