using System;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.SetupSrv.ApiClient.Interfaces
{
    /// <summary>
    /// Client of the update server (SrvUpdateService): package lists, package and XPKS files with
    /// their hashes, shared files, and the install report. The dbms codes are 0 = MSSQL,
    /// 1 = ORACLE, 2 = POSTGRE.
    /// </summary>
    public interface ISetupSrvApiClient
    {
        /// <summary>
        /// Hash of one file of a package, as the server computed it.
        /// </summary>
        Task<string> GetNewHash(string guid, string fileName, string db, CancellationToken cancellationToken = default);

        /// <summary>
        /// Downloads one file of a package to fullName, reporting whole percents.
        /// </summary>
        Task GetNewFile(string fullName, string guid, string fileName, string db, CancellationToken cancellationToken = default, Func<int, Task> progressCallback = null);

        /// <summary>
        /// The ini texts of the packages for a database type and version, in Windows-1251.
        /// </summary>
        Task<byte[]> GetPackageList(int dbType, int dbms, int packageType, string version, string build, CancellationToken cancellationToken = default);

        /// <summary>
        /// "version:build" of the oldest package a new database can be installed from.
        /// </summary>
        Task<string> GetMinInstallVersionBuild(int dbType, int dbms, CancellationToken cancellationToken = default);

        /// <summary>
        /// Hash of an XPKS file; empty when the server has no such file.
        /// </summary>
        Task<string> GetXpksHash(string fileName, int dbms, CancellationToken cancellationToken = default);

        /// <summary>
        /// Downloads an XPKS file to localFileName.
        /// </summary>
        Task LoadXpksFile(string fileName, int dbms, string localFileName, CancellationToken cancellationToken = default, Func<int, Task> progressCallback = null);

        /// <summary>
        /// The XPKS file names for a dbms name, one a line, in Windows-1251.
        /// </summary>
        Task<byte[]> GetXpksFileList(string dbmsTypeName, CancellationToken cancellationToken = default);

        /// <summary>
        /// The xpksinfo.ini text of an XPKS folder on the server.
        /// </summary>
        Task<string> GetXpksRemoteInfo(string path, int dbms, CancellationToken cancellationToken = default);

        /// <summary>
        /// Hash of a shared file; empty when the server has no such file.
        /// </summary>
        Task<string> GetSharedHash(string fileName, CancellationToken cancellationToken = default);

        /// <summary>
        /// Downloads a shared file to localFileName; false when the download failed.
        /// </summary>
        Task<bool> LoadSharedFile(string fileName, string localFileName, CancellationToken cancellationToken = default, Func<int, Task> progressCallback = null);

        /// <summary>
        /// The ini text of one package.
        /// </summary>
        Task<string> GetPackageByGuid(string guid, CancellationToken cancellationToken = default);

        /// <summary>
        /// The complexes (products) for a dbms, one "title;type;icon" a line, in Windows-1251.
        /// </summary>
        Task<byte[]> GetComplexList(int dbms, CancellationToken cancellationToken = default);

        /// <summary>
        /// Reports a package install: state 1 installed, 0 failed.
        /// </summary>
        Task SendInstallInfo(string guid, int state, int dbms, CancellationToken cancellationToken = default);
    }
}
