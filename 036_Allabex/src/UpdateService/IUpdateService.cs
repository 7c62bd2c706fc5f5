/*
 * Declares the update service contract: configuration begins with BeginConfiguration, which hands
 * back an IServiceConfig for fluent setup, then Start and Stop control the service. The rest
 * manages applications, their versions and the files inside each version, including whole-version
 * packages read from or written to caller streams, file locking, checksummed file listings and
 * ranged reads, and forwards messages and errors to logging.
 */
using Allabex.UpdateService.Adapters;
using Allabex.UpdateService.DOM;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Allabex.UpdateService.Configuration;

namespace Allabex.UpdateService
{
    public interface IUpdateService
    {
        IServiceConfig Config { get; }

        IConfigFileSettings Settings { get; }

        /// <summary>
        /// Returns the IServiceConfig on which the chained setup calls and EndConfigure are made.
        /// </summary>
        IServiceConfig BeginConfiguration(IConfigFileSettings settings);

        void Start();

        void Stop();

        DateTime GetServerDateTime();

        string GetServiceVersion();

        #region Applications and versions

        #region App management methods

        List<string> GetAppNames();

        List<AppInfo> GetApplications();

        AppInfo GetAppInfo(string appName);

        ImageStream GetAppImage(string appName);

        void CreateApp(string appName);

        void DeleteApp(string appName);

        #endregion

        #region Version management methods

        List<string> GetVersionNames(string appName, bool orderByDescending = false);

        List<AppVersionInfo> GetVersions(string appName, bool orderByDescending = false);

        AppVersionInfo GetVersionInfo(string appName, string version);

        void DeleteVersion(string appName, string version);

        VersionHistory GetVersionHistory(string appName, string version);

        #endregion

        #region File management methods

        /// <summary>
        /// Returns version package
        /// </summary>
        bool GetVersionPackage(string appName, string version, Stream outputStream);

        /// <summary>
        /// Extract version package
        /// </summary>
        void SetupVersionPackage(string appName, string version, Stream inputStream);

        /// <summary>
        /// Takes the same application and version pair as UnlockFiles; IsFileLocked checks a single
        /// file in that pair.
        /// </summary>
        void LockFiles(string appName, string version);

        void UnlockFiles(string appName, string version);

        bool IsFileLocked(string appName, string version, string fileName);

        List<string> GetFileNames(string appName, string version);

        /// <summary>
        /// Asynchronous, unlike the other file queries; omitting the token leaves the call without
        /// cancellation.
        /// </summary>
        Task<List<AppFileInfo>> GetFilesAsync(string appName, string version, bool calcChecksum, CancellationToken cancellation = default);

        AppFileInfo GetFileInfo(string appName, string version, string fileName, bool calcChecksum);

        DownloadFileInfo GetFile(string appName, string version, string fileName, bool zip);

        bool ReadFile(string appName, string version, string fileName, bool zip, Stream outputStream);

        /// <summary>
        /// Reads only the byte range between beginByte and endByte into outputStream.
        /// </summary>
        bool ReadFilePart(string appName, string version, string fileName, long beginByte, long endByte, Stream outputStream);

        #endregion

        #endregion

        #region Loggers

        void LogTrace(string text);

        void LogInfo(string text);

        void LogError(Exception error);

        void LogError(string text, Exception error);

        #endregion
    }
}
