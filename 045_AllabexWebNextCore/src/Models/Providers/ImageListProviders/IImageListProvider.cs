/*
 * Contract for a file storage provider. It exposes upload settings and cache clearing, uploads a
 * file by parts, by local path or from a stream, downloads one or more files by relative path,
 * updates sizes from a document edit outcome, and hashes a stored file. Every method is
 * asynchronous, and most take an optional cancellation token.
 */
using Allabex.Images.FileLoader.Settings;
using Allabex.Core.DomainObjects;
using Allabex.WCF.UploadService.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.Models.Providers.ImageListProviders
{
    public interface IImageListProvider
    {
        Task<ImagesSettings> GetUploadSettingsAsync(CancellationToken cancellationToken = default);

        Task ClearCacheAsync();

        /// <summary>
        /// Uploads a single part of the file that fileInfo describes and returns a FileLink for it.
        /// </summary>
        Task<FileLink> UploadFilePartAsync(TransferFileInfo fileInfo, FilePartContent filePart, CancellationToken cancellationToken = default);

        Task<string> UploadFileAsync(string filePath, CancellationToken cancellationToken = default);

        Task<string> UploadStreamAsync(TransferFileInfo fileInfo, Stream fileStream, CancellationToken cancellationToken = default);

        Task<List<UploadFileInfo>> DownloadFilesAsync(
            string              relFilePath,
            bool                onlyInfo          = false,
            CancellationToken   cancellationToken = default);

        /// <summary>
        /// Batch form of the single-path overload. Here onlyInfo must be passed, because it has no
        /// default.
        /// </summary>
        Task<List<UploadFileInfo>> DownloadFilesAsync(
            string[]            relFilePaths,
            bool                onlyInfo,
            CancellationToken   cancellationToken = default);

        /// <summary>
        /// The fullest download overload: getHash together with hashAlgOid asks for hashes, and
        /// relFolder defaults to an empty string.
        /// </summary>
        Task<List<UploadFileInfo>> DownloadFilesAsync(
            string[]            relFilePaths,
            bool                onlyInfo,
            bool                getHash,
            string              hashAlgOid,
            string              relFolder         = "",
            CancellationToken   cancellationToken = default);

        Task UpdateSizeAsync(
            DocumentEditOutcome outcome,
            CancellationToken   cancellationToken = default);

        /// <summary>
        /// Returns the file content and its transfer info as a pair; supressError defaults to
        /// false.
        /// </summary>
        Task<Tuple<Stream, TransferFileInfo>> DownloadFileAsync(
            string            relFilePath,
            bool              supressError      = false,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns the hash string computed with the given algorithm OID, together with the file's
        /// transfer info.
        /// </summary>
        Task<Tuple<string, TransferFileInfo>> GetFileHashAsync(
            string            relFilePath,
            string            hashAlgOid,
            CancellationToken cancellationToken = default);
    }
}
