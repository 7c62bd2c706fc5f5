/*
 * Declares what an attachment storage client offers. It is configured through settings, address,
 * connection parameters and credentials. It uploads from a local path, a content part or a stream,
 * queries, downloads, saves and deletes server files, and reads their hashes. Transfer progress is
 * reported through an event. The generic IFileLoader<TSettings> adds an Initialize overload that
 * takes its own settings type.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Images.FileLoader.Settings;
using Allabex.WCF.Common;
using Allabex.WCF.UploadService.Client;
using Allabex.WCF.UploadService.Common;

namespace Allabex.Images.FileLoader
{
    /// <summary>
    /// Loads attachment files to and from one storage; Initialize must run before the other calls.
    /// </summary>
    public interface IFileLoader : IDisposable
    {
        ImagesSettings Settings { get; set; }

        /// <summary>
        /// Get-only, so callers read but cannot switch which of the two StorageTypes values,
        /// Service or Grpc, this loader serves.
        /// </summary>
        StorageTypes StorageType { get; }

        string StorageAddress { get; set; }

        ConnectionParams ConnectionParams { get; set; }

        CredentialInfo Credentials { get; set; }

        /// <summary>
        /// Raised with FileTransferProgressEventArgs, whose Percent tells how far the current
        /// transfer is.
        /// </summary>
        event EventHandler<FileTransferProgressEventArgs> TransferFileProgress;

        void Initialize(ImagesSettings imagesSettings);

        /// <summary>
        /// Uploads a local file; returns its name on the server.
        /// </summary>
        Task<string> UploadAsync(string localFile, CancellationToken cancellationToken = default);

        Task<string> UploadAsync(string localFile, bool checkExtension, bool draft, CancellationToken cancellationToken = default);

        Task<FileLink> UploadFileContentAsync(TransferFileInfo fileInfo, FilePartContent filePart, CancellationToken cancellationToken = default);

        Task<FileLink> UploadFileContentAsync(TransferFileInfo fileInfo, FilePartContent filePart, bool checkExtension, bool rewrite = false, bool draft = false, CancellationToken cancellationToken = default);

        /// <summary>
        /// Unlike the overload below, cancellationToken has no default here, so every caller must
        /// pass one.
        /// </summary>
        Task<string> UploadFileStreamAsync(TransferFileInfo fileInfo, Stream fileStream, CancellationToken cancellationToken);

        /// <summary>
        /// All flags after checkExtension are optional and default to false.
        /// </summary>
        Task<string> UploadFileStreamAsync(TransferFileInfo fileInfo, Stream fileStream, bool checkExtension, bool rewrite = false, bool zip = false, bool draft = false, CancellationToken cancellationToken = default);

        Task<bool> StorageExistsAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Null when the file is not on the server.
        /// </summary>
        Task<TransferFileInfo> GetFileInfoAsync(string serverFile, bool calcChecksum, CancellationToken cancellationToken = default);

        /// <summary>
        /// Local path, whether the file name was cut, whether a transfer took place.
        /// </summary>
        Task<Tuple<string, bool, bool>> DownloadAsync(string serverFile, string localFile = null, string saveDirectoryPath = null, bool generateNameIfExists = false, CancellationToken cancellationToken = default);

        Task<Stream> DownloadStreamAsync(string serverFileName, CancellationToken cancellationToken = default);

        Task DeleteFileAsync(string serverFile, CancellationToken cancellationToken = default);

        Task DeleteServerTempFilesAsync(TransferFileInfo fileInfo, CancellationToken cancellationToken = default);

        Task SaveFileAsync(string serverFile, CancellationToken cancellationToken = default);

        /// <summary>
        /// hashAlgOid names the hash algorithm by its dotted OID, the same form
        /// CryptoArgs.HashAlgOid takes.
        /// </summary>
        Task<string> DownloadHashAsync(string serverFile, string hashAlgOid, CancellationToken cancellationToken = default);

        /// <summary>
        /// Takes the same hashAlgOid form as DownloadHashAsync above.
        /// </summary>
        Task<string> GetFileHashAsync(string serverFile, string hashAlgOid, CancellationToken cancellationToken = default);
    }
}
