/*
 * Defines the upload service contract in one place. It covers configuration and start/stop, file
 * operations addressed by a string file link, part-wise reads and writes through FilePartContent,
 * and signature and certificate checks that mirror ICryptoChecker but take file links instead of
 * streams. Logging methods mirror ILogger. Config, Settings and CryptoChecker expose the
 * collaborators the service works with.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Allabex.UploadService.Caching;
using Allabex.UploadService.Configuration;
using Allabex.UploadService.Crypto;
using Allabex.UploadService.Logging;
using Allabex.WCF.Common;
using Allabex.WCF.UploadService.Common;

namespace Allabex.UploadService
{
    /// <summary>
    /// Serializable lets StorageType values cross serialization boundaries; the same enum types the
    /// StorageType setting in IConfigFileSettings.
    /// </summary>
    [Serializable]
    public enum StorageType { FileSystem, Database }

    public interface IUploadService
    {
        IServiceConfig Config { get; }
        IConfigFileSettings Settings { get; }
        ICryptoChecker CryptoChecker { get; }
        /// <summary>
        /// Returns IServiceConfig so the caller can chain its setup methods and finish with
        /// EndConfigure.
        /// </summary>
        IServiceConfig BeginConfiguration(IConfigFileSettings settings);
        void Start();
        void Stop();
        string GetServiceVersion();
        DateTime GetServerDateTime();
        long MaxUploadFileSize();
        string GetStorageType();
        bool FileExist(string fileLink);
        TransferFileInfo GetFileInfo(string fileLink, bool calcChecksum);
        TransferFileInfo GetUploadUncompletedFileInfo(CredentialInfo credentials, string fileName);
        /// <summary>
        /// beginByte and endByte select a byte range, letting a caller fetch a file in several
        /// parts instead of as one stream.
        /// </summary>
        FilePartContent GetFileContent(string fileLink, long beginByte, long endByte, bool zip);
        /// <summary>
        /// One ReadFile form writes into a stream the caller supplies and reports success as a
        /// bool, while the other returns a Stream for the caller to read.
        /// </summary>
        bool ReadFile(string fileLink, bool zip, Stream outputStream);
        Stream ReadFile(string fileLink);
        string CheckBeforeSaveFile(CredentialInfo credentials, TransferFileInfo fileInfo);
        /// <summary>
        /// Part-wise counterpart of SaveFile: each call carries one FilePartContent, with rewrite
        /// and draft given just as in SaveFile, and the result is a FileLink rather than a string.
        /// </summary>
        FileLink SaveFileContent(CredentialInfo credentials, TransferFileInfo fileInfo, FilePartContent filePart, bool rewrite, bool draft);
        string SaveFile(CredentialInfo credentials, TransferFileInfo fileInfo, Stream fileStream, bool rewrite, bool draft);
        string SaveDraftFile(string fileLink, bool rewrite);
        void DeleteFile(string fileLink);
        void DeleteTempFiles(CredentialInfo credentials, TransferFileInfo fileInfo);
        string GetFileHash(string fileLink, string hashAlgOid);
        IDictionary<string, string> CheckFileSign(string fileLink, IDictionary<string, string> checkParams);
        /// <summary>
        /// This overload names the signature by its own link, matching the
        /// ICryptoChecker.CheckStream overload that takes separate data and signature streams.
        /// </summary>
        IDictionary<string, string> CheckFileSign(string fileLink, string signLink, IDictionary<string, string> checkParams);
        IDictionary<string, string> CheckDataSign(IDictionary<string, string> checkParams);
        IDictionary<string, string> GetCertInfoFile(string fileLink, IDictionary<string, string> args);
        IDictionary<string, string> GetCertInfo(IDictionary<string, string> args);
        IDictionary<string, string> AssembleSignature(IDictionary<string, string> args);
        IDictionary<string, string> AssembleSignature(string fileLink, IDictionary<string, string> args);
        IDictionary<string, string> GetFeatureList();
        void LogTrace(string text);
        void LogInfo(string text);
        void LogError(Exception error);
        /// <summary>
        /// error defaults to null, so this overload also serves plain error text, whereas the
        /// matching ILogger method has no default.
        /// </summary>
        void LogError(string text, Exception error = null);
    }
}
