/*
 * Async database-update contract a host calls. All members except AnswerQuery accept a
 * CancellationToken. Most members work on an UpdateTask. Connection checks, deletion, update info
 * and database info generation take ConnectionSettings directly, and the status and answer calls
 * name their target by a string id.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.DbClient;
using Allabex.SetupSrv.DbUpdate.Lib.Models;
using Allabex.SetupSrv.DbUpdate.Lib.Objects;

namespace Allabex.SetupSrv.DbUpdate.Lib.Interfaces
{
    /// <summary>
    /// Database update work offered to the host: packages from the update server or the local
    /// folder, checking and running update tasks, backup and restore, and facts about the server
    /// and its databases.
    /// </summary>
    public interface IDbUpdateManager
    {
        /// <summary>
        /// Unlike every other member that takes a token, this one gives it no default, so callers
        /// must pass one.
        /// </summary>
        Task<bool> CheckDbConnection(ConnectionSettings connectionSettings, CancellationToken cancellationToken);

        /// <summary>
        /// packChecked defaults to false; the array returned has the type CheckTaskAsync takes as
        /// its packages argument.
        /// </summary>
        Task<UpdatePackage[]> GetPackageListAsync(UpdateTask updateTask, bool packChecked = false, CancellationToken cancellationToken = default);

        /// <summary>
        /// Chooses by DBMS type alone, with no task or connection; online defaults to true.
        /// </summary>
        Task<List<DatabaseItem>> GetComplexListAsync(DataSourceTypes dbmsType, bool online = true, CancellationToken cancellationToken = default);

        /// <summary>
        /// Same inputs as GetPackageListAsync, but the result comes wrapped in a
        /// PackageListResponse.
        /// </summary>
        Task<PackageListResponse> GetPackageListJsonAsync(UpdateTask updateTask, bool packChecked = false, CancellationToken cancellationToken = default);

        Task<string> GetStatusMessageAsync(string id, CancellationToken cancellationToken = default);

        /// <summary>
        /// The answer is sent as two integers for the string id, and this call cannot be cancelled.
        /// </summary>
        Task AnswerQuery(string id, int userAnswer, int userIndex);

        Task<string> GetServerOsNameAsync(UpdateTask updateTask, CancellationToken cancellationToken = default);

        Task<bool> InstallXpksAsync(UpdateTask updateTask, CancellationToken cancellationToken = default);

        Task<string> ExecuteUpdateAsync(UpdateTask updateTask, CancellationToken cancellationToken = default);

        Task<bool> RestoreDatabaseAsync(UpdateTask updateTask, CancellationToken cancellationToken = default);

        Task<bool> BackupDatabaseAsync(UpdateTask updateTask, CancellationToken cancellationToken = default);

        Task<List<DatabaseItem>> GetDatabaseListAsync(UpdateTask updateTask, CancellationToken cancellationToken = default);

        Task<bool> PrepareDbmsAsync(UpdateTask updateTask, CancellationToken cancellationToken = default);

        Task<DatabaseItem> GetDatabaseInfoAsync(UpdateTask updateTask, CancellationToken cancellationToken = default);

        Task<string> GetDefaultBackupPathAsync(UpdateTask updateTask, CancellationToken cancellationToken = default);

        Task<DbDirectories> GetAvaliableDrivesAsync(UpdateTask updateTask, CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns the same DbDirectories type as GetAvaliableDrivesAsync, whose entries mark
        /// folders through IsFolder.
        /// </summary>
        Task<DbDirectories> GetDirListAsync(string path, bool showFiles, UpdateTask updateTask, CancellationToken cancellationToken = default);

        /// <summary>
        /// Works from ConnectionSettings alone and reports through a ResultResponse rather than a
        /// bool.
        /// </summary>
        Task<ResultResponse> DeleteDatabaseAsync(ConnectionSettings connectionSettings, CancellationToken cancellationToken = default);

        Task<string> GetUpdateInfoAsync(string mode, string guid, ConnectionSettings connectionSettings, CancellationToken cancellationToken = default);

        Task<string> GenerateDatabaseInfoAsync(ConnectionSettings connectionSettings, CancellationToken cancellationToken = default);

        /// <summary>
        /// Takes the task together with a package array, such as one from GetPackageListAsync, and
        /// yields an UpdateTask.
        /// </summary>
        Task<UpdateTask> CheckTaskAsync(UpdateTask updateTask, UpdatePackage[] packages, CancellationToken cancellationToken = default);
    }
}
