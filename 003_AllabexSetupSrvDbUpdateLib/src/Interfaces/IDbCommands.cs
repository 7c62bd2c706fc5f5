/*
 * Declares the full set of database operations that callers get from the DataSourceTypes factory
 * in DbUpdateModule. That factory returns SqlCommands or PgCommands, one instance per lifetime
 * scope. A few members build raw ADO.NET objects: connections, commands and parameters. Most of
 * the others take ConnectionSettings together with a DbConnection that the caller supplies and
 * keeps. Some take an UpdateTask in place of the settings. The Execute* and LoadDataSetAsync
 * helpers form the generic query layer. The remaining members cover script status and update-log
 * records, server file and drive queries, backup and restore, and library installation.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using Allabex.DbClient;
using Allabex.SetupSrv.DbUpdate.Lib.DbAccess;
using Allabex.SetupSrv.DbUpdate.Lib.Models;
using Allabex.SetupSrv.DbUpdate.Lib.Objects;

namespace Allabex.SetupSrv.DbUpdate.Lib.Interfaces
{
	public interface IDbCommands
	{
		/// <summary>
		/// The implementations are registered per lifetime scope, so every consumer in one scope
		/// shares this value. A value set by one caller is visible to the others until it is
		/// overwritten.
		/// </summary>
		string LastError { get; set; }

		/// <summary>
		/// Handlers stay attached to the shared per-scope instance. They therefore fire for
		/// operations started by any consumer in that scope, not just the one that subscribed.
		/// </summary>
		event OnLogWrite LogWriteEvent;
		event OnSetStatus SetStatusEvent;

		DbConnection GetConnection(string connectionString);

		/// <summary>
		/// Unlike GetConnection, this takes ConnectionSettings rather than a raw connection string.
		/// </summary>
		Task<DbConnection> GetOpenConnectionAsync(ConnectionSettings connectionSettings, CancellationToken cancellationToken);

		/// <summary>
		/// Parameters follow the optional transaction. To pass parameters positionally, the caller
		/// must first supply the transaction, or null.
		/// </summary>
		DbCommand GetCommand(string cmdText, DbConnection connection, DbTransaction transaction = null, params DbParameter[] parameters);

		DbParameter GetParameter(string name, object value);

		Task<List<DatabaseItem>> GetDatabaseListAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default);

		Task<int> GetDbTypeAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default);

		Task<string> GetDbVersionAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default);

		Task<string> GetDbBuildAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default);

		Task<bool> IsGisAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default);

		Task<bool> IsRmsAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default);

		Task<bool> DropSetupSrvMsgAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default);

		Task<bool> CreateSetupSrvMsgAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default);
		/// <summary>
		/// Unlike the create and drop pair above, reading the messages takes an explicit dbName.
		/// </summary>
		Task<List<string>> GetSetupSrvMsgAsync(ConnectionSettings connectionSettings, DbConnection connection, string dbName, CancellationToken cancellationToken = default);

		Task<bool> InitSysUpdateAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default);

		Task<bool> IsSysUpdateAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default);

		/// <summary>
		/// The parameter list is identical to SetScriptStatusAsync. taskId and packId are both
		/// strings, so swapping them still compiles; pass them in the order scriptState,
		/// packageBuild, goCount, taskId, packId.
		/// </summary>
		Task<bool> UpdateScriptStatusAsync(ConnectionSettings connectionSettings, DbConnection connection, UpdateScript script,
			UpdateScript.ScriptStatus scriptState, string packageBuild, int goCount, string taskId, string packId,
			CancellationToken cancellationToken = default);

		/// <summary>
		/// Takes the whole UpdatePackage, while GetScriptGoCountAsync takes only a build string for
		/// the same script.
		/// </summary>
		Task<UpdateScript.ScriptStatus> GetScriptStatusAsync(ConnectionSettings connectionSettings, DbConnection connection, UpdateScript script,
			UpdatePackage pack, CancellationToken cancellationToken = default);

		Task<int> GetScriptGoCountAsync(ConnectionSettings connectionSettings, DbConnection connection,
			UpdateScript script, string packageBuild, CancellationToken cancellationToken = default);

		Task<bool> SetScriptStatusAsync(ConnectionSettings connectionSettings, DbConnection connection, UpdateScript script, UpdateScript.ScriptStatus scriptStatus, string packageBuild,
			int goCount, string taskId, string packId, CancellationToken cancellationToken = default);

		/// <summary>
		/// Returns a Task even though the name has no Async suffix, so it must be awaited.
		/// </summary>
		Task<bool> IsSysUpdateDesc(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default);
		Task<bool> IsSysUpdateLogAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default);
		Task<bool> CopyStructSysUpdateDescAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default);

		/// <summary>
		/// Many adjacent string parameters (taskId, packId, desc, version, build, then packName
		/// after the bool) are easy to misorder without a compile error. Note that state is a bool
		/// here but an int in LogInsertSysUpdateDescDataAsync.
		/// </summary>
		Task<bool> HeadInsertSysUpdateDescAsync(ConnectionSettings connectionSettings, DbConnection connection,
			string taskId, string packId, string desc, string version, string build, bool state, string packName,
			CancellationToken cancellationToken = default);

		Task<bool> DataInsertSysUpdateDescDataAsync(ConnectionSettings connectionSettings, DbConnection connection, string taskId,
			string packId, CancellationToken cancellationToken = default);

		Task<bool> LogInsertSysUpdateDescDataAsync(ConnectionSettings connectionSettings, DbConnection connection,
			string taskId, string packId, string logData, int state, CancellationToken cancellationToken = default);

		/// <summary>
		/// Takes no settings or connection, so it works on the script text alone.
		/// </summary>
		Task<List<string>> SplitScriptAsync(string scriptText, bool endOfFile, CancellationToken cancellationToken = default);

		Task<bool> ShrinkLogsAsync(ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken = default);

		Task<string> GetUidAsync(ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken = default);

		Task<bool> IsAdminAsync(ConnectionSettings connectionSettings, DbConnection connection, string name,
			CancellationToken cancellationToken = default);

		Task<bool> TuneConnectionAsync(ConnectionSettings connectionSettings, DbConnection connection, string username,
			CancellationToken cancellationToken = default);

		/// <summary>
		/// Returns a string and shares tmpTableName and ClientMeta with
		/// FinishExportClientFileAsync. ExportClientFileAsync takes an UpdateFile instead.
		/// </summary>
		Task<string> PrepareExportClientFileAsync(ConnectionSettings connectionSettings, DbConnection connection,
			string tmpTableName, ClientMeta metaFile, CancellationToken cancellationToken = default);

		Task<bool> FinishExportClientFileAsync(ConnectionSettings connectionSettings, DbConnection connection,
			string tmpTableName, ClientMeta metaFile, CancellationToken cancellationToken = default);

		Task<bool> ExportClientFileAsync(ConnectionSettings connectionSettings, DbConnection connection, UpdateFile metaFile,
			string path, string tmpTableName, string id, CancellationToken cancellationToken = default);

		/// <summary>
		/// These import methods take an UpdateTask and a current directory in place of
		/// ConnectionSettings.
		/// </summary>
		Task<bool> ImportDataFromMAsync(UpdateTask updateTask, DbConnection connection, string curDir, UpdateScript script,
			CancellationToken cancellationToken = default);

		Task<bool> ImportDataFromPAsync(UpdateTask updateTask, DbConnection connection, string curDir, UpdateScript script,
			CancellationToken cancellationToken = default);

		/// <summary>
		/// Callers that omit behavior get InitializeAndRet; Ret must be passed explicitly.
		/// </summary>
		Task<bool> IsRunnedOnServerAsync(ConnectionSettings connectionSettings, DbConnection connection,
			FunctionBehavior behavior = FunctionBehavior.InitializeAndRet, CancellationToken cancellationToken = default);

		Task<bool> IsFileExistsAsync(ConnectionSettings connectionSettings, DbConnection connection, string fileName,
			CancellationToken cancellationToken = default);

		/// <summary>
		/// defaultValue has no default, so every caller must choose it.
		/// </summary>
		Task<bool> IsDirExistsAsync(ConnectionSettings connectionSettings, DbConnection connection, string dirName,
			bool defaultValue, CancellationToken cancellationToken = default);

		Task<long> GetFileSizeAsync(ConnectionSettings connectionSettings, DbConnection connection, string fileName,
			CancellationToken cancellationToken = default);

		Task<bool> DeleteFileAsync(ConnectionSettings connectionSettings, DbConnection connection, string fileName,
			CancellationToken cancellationToken = default);

		Task<List<DriveItem>> GetDriveSizeAsync(ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken = default);

		Task<bool> RmsRepairAsync(ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken = default);

		/// <summary>
		/// The list of DatabaseFile entries and the comment are passed together with the new
		/// database name.
		/// </summary>
		Task<bool> CreateDbAsync(ConnectionSettings connectionSettings, DbConnection connection, string dbName, List<DatabaseFile> dbfList, string comment,
			CancellationToken cancellationToken = default);

		Task<bool> InitDatabaseParametersAsync(ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken = default);

		/// <summary>
		/// Backup returns a BackupItem, while restore takes only the UpdateTask and reports a bool.
		/// </summary>
		Task<BackupItem> BackupDatabaseAsync(UpdateTask updateTask, DbConnection connection,
			CancellationToken cancellationToken = default);

		Task<bool> RestoreDatabaseAsync(UpdateTask updateTask, DbConnection connection,
			CancellationToken cancellationToken = default);

		Task<string> GetDbmsInfoAsync(ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken = default);

		Task<string> GetDateAsync(ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken = default);

		Task<DbDirectories> GetAvaliableDrivesAsync(ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken = default);

		Task<DbDirectories> GetDirListAsync(ConnectionSettings connectionSettings, DbConnection connection, string path,
			bool showFiles, CancellationToken cancellationToken = default);

		Task<string> GetDefaultBackupPathAsync(ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken = default);

		/// <summary>
		/// Awaitable despite the missing Async suffix. The all flag is required.
		/// </summary>
		Task<bool> KillDbmsConnections(ConnectionSettings connectionSettings, DbConnection connection, string dbName, bool all,
			CancellationToken cancellationToken = default);

		/// <summary>
		/// The long param has the same type as the value returned by GetRestoreStatusParamAsync and
		/// GetBackupStatusParamAsync.
		/// </summary>
		Task<string> GetRestoreStatusAsync(ConnectionSettings connectionSettings, DbConnection connection, long param,
			string dbName, CancellationToken cancellationToken = default);

		Task<string> GetBackupStatusAsync(ConnectionSettings connectionSettings, DbConnection connection, long param,
			string backupName, CancellationToken cancellationToken = default);

		/// <summary>
		/// Takes dbName, whereas GetRestoreStatusParamAsync takes both backupName and dbName.
		/// </summary>
		Task<long> GetBackupStatusParamAsync(ConnectionSettings connectionSettings, DbConnection connection, string dbName,
			CancellationToken cancellationToken = default);

		/// <summary>
		/// Takes the UpdateTask, a path and an explicit list of items to install.
		/// </summary>
		Task<bool> InstallXpksAsync(UpdateTask updateTask, DbConnection connection, string xpksPath,
			List<string> installList, CancellationToken cancellationToken = default);

		Task<long> GetRestoreStatusParamAsync(ConnectionSettings connectionSettings, DbConnection connection,
			string backupName, string dbName, CancellationToken cancellationToken = default);

		Task<string> GetServerOsNameAsync(ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken = default);

		Task<string> GetDbmsPlatformAsync(ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken = default);

		/// <summary>
		/// This and the next three methods return Task despite having no Async suffix.
		/// </summary>
		Task<string> GetDefaultDataFilePath(ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken = default);

		Task<string> GetDefaultLogFilePath(ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken = default);

		/// <summary>
		/// The first letter of this name is a Cyrillic character, so a call typed with a Latin C
		/// will not resolve.
		/// </summary>
		Task<string> GetСomplexName(ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken = default);

		Task<string> GetRootPath(ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken = default);

		/// <summary>
		/// remoteInfo comes before localInfo here but after it in GetXpksUpdateInfo. Both are
		/// string[], so a swapped call compiles. GetXpksRemoteInfoAsync returns a List, which needs
		/// conversion to an array before it can be passed here.
		/// </summary>
		List<string> GetXpksList(string[] remoteInfo, string[] localInfo);

		List<string> GetXpksUpdateInfo(string fileName, string[] localInfo, string[] remoteInfo);

		/// <summary>
		/// From here on, several methods declare CancellationToken without a default, so callers
		/// must pass one.
		/// </summary>
		Task<List<string>> GetXpksRemoteInfoAsync(ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken);

		Task<List<string>> GetWrapListAsync(ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken);

		Task<List<string>> GetWrapInstallListAsync(ConnectionSettings connectionSettings, DbConnection connection,
			string localWrapPath, CancellationToken cancellationToken);

		Task<bool> UnregisterLibraryAsync(ConnectionSettings connectionSettings, DbConnection connection,
			string dbmsType, CancellationToken cancellationToken);

		/// <summary>
		/// changed, dbName and dbmsType are all required.
		/// </summary>
		Task<bool> RegisterLibraryAsync(ConnectionSettings connectionSettings, DbConnection connection, bool changed,
			string dbName, string dbmsType, CancellationToken cancellationToken);

		/// <summary>
		/// Both flags default to false, so a plain call neither ignores errors nor checks the
		/// version.
		/// </summary>
		Task<bool> ExecuteScriptAsync(ConnectionSettings connectionSettings, DbConnection connection,
			string fileName, bool ignoreErrors = false, bool checkVersion = false,
			CancellationToken cancellationToken = default);

		/// <summary>
		/// Takes a List&lt;string&gt;, the same type that GetXpksRemoteInfoAsync returns.
		/// </summary>
		bool IsXpksStrictly(List<string> remoteInfo);

		Task XpksSwitchOffAsync(ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken);

		Task<bool> XpksSwitchOnAsync(ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken);

		/// <summary>
		/// DbDataReader is IDisposable, and the caller holding it decides when to dispose it.
		/// </summary>
		Task<DbDataReader> ExecuteReaderAsync(DbCommand cmd, CancellationToken cancellationToken = default);

		/// <summary>
		/// The params array follows the optional token, so passing parameters positionally requires
		/// an explicit token first.
		/// </summary>
		Task<DbDataReader> ExecuteReaderAsync(ConnectionSettings connectionSettings, DbConnection connection,
			CommandType commandType, string commandText, int refCursorsCount,
			CancellationToken cancellationToken = default,
			params DbParameter[] parameters);

		/// <summary>
		/// Of the two ExecuteScalarAsync overloads, only the one that takes settings and a
		/// connection accepts a transaction.
		/// </summary>
		Task<object> ExecuteScalarAsync(DbCommand cmd, CancellationToken cancellationToken = default);

		Task<object> ExecuteScalarAsync(ConnectionSettings connectionSettings, DbConnection connection,
			DbTransaction transaction, CommandType commandType, string commandText,
			CancellationToken cancellationToken = default, params DbParameter[] parameters);

		/// <summary>
		/// This overload returns no count, while the overload that takes settings returns
		/// Task&lt;int&gt;.
		/// </summary>
		Task ExecuteNonQueryAsync(DbCommand cmd, CancellationToken cancellationToken = default);

		Task<int> ExecuteNonQueryAsync(ConnectionSettings connectionSettings, DbConnection connection,
			CommandType commandType, string commandText,
			CancellationToken cancellationToken = default, params DbParameter[] parameters);

		Task<DataTable> ExecuteTableAsync(ConnectionSettings connectionSettings, DbConnection connection,
			CommandType commandType, string commandText, int refCursorsCount,
			CancellationToken cancellationToken = default,
			params DbParameter[] parameters);

		/// <summary>
		/// Without a transaction argument; the next overload adds a DbTransaction before
		/// CommandType.
		/// </summary>
		Task<DataSet> ExecuteDataSetAsync(ConnectionSettings connectionSettings, DbConnection connection,
			CommandType commandType, string commandText, int refCursorsCount,
			CancellationToken cancellationToken = default,
			params DbParameter[] parameters);

		Task<DataSet> ExecuteDataSetAsync(ConnectionSettings connectionSettings, DbConnection connection,
			DbTransaction transaction, CommandType commandType, string commandText, int refCursorsCount,
			CancellationToken cancellationToken = default,
			params DbParameter[] parameters);

		/// <summary>
		/// The transaction is optional and comes before the token.
		/// </summary>
		Task<DataSet> LoadDataSetAsync(ConnectionSettings connectionSettings, DbConnection connection, string query,
			DbTransaction transaction = null,
			CancellationToken cancellationToken = default);

		/// <summary>
		/// Synchronous and parameterless; it depends only on the implementation chosen by
		/// DataSourceTypes.
		/// </summary>
		string GetMasterDatabase();

		/// <summary>
		/// dbName follows the token, so callers naming a database must pass a token too, or use a
		/// named argument.
		/// </summary>
		Task UseDatabaseAsync(ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken = default, string dbName = "");

		/// <summary>
		/// Unlike most members, this takes no DbConnection, only the settings and a name.
		/// </summary>
		Task DeleteDatabaseAsync(ConnectionSettings connectionSettings,
			string dbName, CancellationToken cancellationToken = default);

		Task<long> GetLogFileSizeAsync(ConnectionSettings connectionSettings, DbConnection connection,
			string db, CancellationToken cancellationToken);

		Task<long> GetDataFileSizeAsync(ConnectionSettings connectionSettings, DbConnection connection,
			string db, CancellationToken cancellationToken);

		Task<DriveItem> GetFsAsync(ConnectionSettings connectionSettings, DbConnection connection,
			string path, CancellationToken cancellationToken);

		Task<string> GetDataPathAsync(ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken = default);

		Task<string> GetRootNameAsync(ConnectionSettings connectionSettings, DbConnection connection,
			string path, CancellationToken cancellationToken);

		Task<bool> TestDatabaseNameAsync(ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken);

		/// <summary>
		/// osName is optional and defaults to null.
		/// </summary>
		bool CheckDrivePath(DriveItem item1, DriveItem item2, string osName = null);

		/// <summary>
		/// Returns an array rather than a List, unlike the other collection results here.
		/// </summary>
		Task<DbAccess.DatabaseFileInfo[]> GetDbSizeAsync(ConnectionSettings connectionSettings, DbConnection connection,
			string dbName, CancellationToken cancellationToken = default);

		Task<DataSet> GetUpdateHistoryAsync(ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken = default);

		/// <summary>
		/// mode and guid come before the settings, breaking the settings-first order used
		/// elsewhere, and the token is required.
		/// </summary>
		Task<DataSet> ShowUpdInfoAsync(string mode, string guid, ConnectionSettings connectionSettings, DbConnection connection,
			CancellationToken cancellationToken);
	}
}
