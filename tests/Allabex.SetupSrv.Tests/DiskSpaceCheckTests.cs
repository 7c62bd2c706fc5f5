/*
 * Runs DbUpdateManager.CheckTaskAsync for a SQL Server install against a SqlCommands subclass that
 * gives fixed answers. The database name test fails, no file exists, data defaults to drive C, the
 * log to drive D, and both drives report size 1000. The task puts its data file and its one-time
 * backup on C and its log on D. The check must leave the task unexecuted with no error, meaning
 * the disk space pass found nothing to report.
 */
using System.Data.Common;
using Allabex.DbClient;
using Allabex.SetupSrv.ApiClient.Properties;
using Allabex.SetupSrv.DbUpdate.Lib.DbAccess;
using Allabex.SetupSrv.DbUpdate.Lib.Models;
using Allabex.SetupSrv.DbUpdate.Lib.Objects;
using Allabex.SetupSrv.DbUpdate.Lib.Services;
using Microsoft.Extensions.Options;
using Npgsql;

namespace Allabex.SetupSrv.Tests;

/// <summary>
/// The task check's disk space pass, on a SQL Server whose answers are given here.
/// </summary>
public class DiskSpaceCheckTests
{
    /// <summary>
    /// The base gets a real DbAccessProvider, but every override below answers from constants.
    /// </summary>
    private sealed class Server() : SqlCommands(new DbAccessProvider())
    {
        /// <summary>
        /// An unopened NpgsqlConnection; none of the overrides reads the connection it receives.
        /// </summary>
        public override Task<DbConnection> GetOpenConnectionAsync(ConnectionSettings connectionSettings, CancellationToken cancellationToken) => Task.FromResult<DbConnection>(new NpgsqlConnection());
        public override Task<bool> TestDatabaseNameAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken) => Task.FromResult(false);
        public override Task<string> GetDefaultDataFilePath(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default) => Task.FromResult("c:/data");
        public override Task<string> GetDefaultLogFilePath(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default) => Task.FromResult("d:/log");
        /// <summary>
        /// No file is reported to exist, whatever name is asked.
        /// </summary>
        public override Task<bool> IsFileExistsAsync(ConnectionSettings connectionSettings, DbConnection connection, string fileName, CancellationToken cancellationToken = default) => Task.FromResult(false);
        /// <summary>
        /// A Windows server, which matches the drive-letter paths returned for data and log.
        /// </summary>
        public override Task<string> GetServerOsNameAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default) => Task.FromResult("windows");
        /// <summary>
        /// Only drives C and D are known, with size 1000 each.
        /// </summary>
        public override Task<List<DriveItem>> GetDriveSizeAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default) =>
            Task.FromResult(new List<DriveItem> { new() { DriveName = "C", Size = 1000 }, new() { DriveName = "D", Size = 1000 } });
    }

    // data and backup on one disk, the log on another
    [Fact]
    public async Task CheckTask_InstallWithBackupOnTheDataDisk_Passes()
    {
        // The data and log entries set only their type; their location comes from the default
        // paths above. The backup path names drive C, the same drive as the data.
        var task = new UpdateTask
        {
            Operation = UpdateTask.TaskOperationEnum.InstallMode, ConnectionSettings = new ConnectionSettings { DataSourceType = DataSourceTypes.SqlServer, DataBase = "budget" },
            DatabaseFiles = new List<DatabaseFile> { new() { DatabaseFileType = DatabaseFile.DatabaseFileTypeEnum.DbfData }, new() { DatabaseFileType = DatabaseFile.DatabaseFileTypeEnum.DbfLog } },
            BackupSettings = new BackupSettings { BackupMode = UpdateTask.BackupModeEnum.OneTimeBeforeUpdate, BackupName = "c:/backup/budget.bak" }
        };
        // The first factory hands the fixed server to every caller. The second returns null, so
        // this check is expected not to call it.
        var manager = new DbUpdateManager(_ => new Server(), _ => null!, Options.Create(new UpdateDatabaseSettings()));

        // One Update-type package is passed as the work to check.
        task = await manager.CheckTaskAsync(task, new[] { new UpdatePackage { PackageType = UpdatePackage.PackageTypeEnum.Update } });

        // exNotExecuted with an empty LastError is the state of a task that passed the check and
        // has not yet run.
        Assert.Equal((TaskCompleteState.exNotExecuted, ""), (task.CompleteState, task.LastError));
    }
}
