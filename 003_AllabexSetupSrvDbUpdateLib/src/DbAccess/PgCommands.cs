/*
 * Implements the update command set for PostgreSQL through Npgsql. GetConnection, GetCommand and
 * GetParameter build the provider objects, and the private helpers ScalarAsync, TryNonQueryAsync
 * and TableExistsAsync run every query on a caller-supplied open connection without a transaction.
 * Script bookkeeping goes through InitSysUpdateAsync, which creates the tables, then
 * GetScriptStatusAsync and GetScriptGoCountAsync, which read a script's row. SetScriptStatusAsync
 * upserts that row by package, build and file, and UpdateScriptStatusAsync changes it only if it
 * already exists. Run headers and log lines go to the two desc tables, and GetUpdateHistoryAsync
 * joins them back. Writes that fail with a DbException are reported as false, with the message
 * left in LastError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Allabex.DbClient;
using Allabex.SetupSrv.DbUpdate.Lib.Objects;
using Npgsql;

namespace Allabex.SetupSrv.DbUpdate.Lib.DbAccess
{
    /// <summary>
    /// Command set of PostgreSQL. Script states and the update log are kept in the updated
    /// database, in the tables dbo.sys_update (one row per package, build and script),
    /// dbo.sys_update_desc (one row per package run), dbo.sys_update_desc_data (the run's log) and
    /// dbo.setupsrv_msg (warnings the scripts leave for the user).
    /// </summary>
    public class PgCommands : BaseCommands
    {
        /// <summary>
        /// Matches a whole line holding only "go" in any case, with optional spaces or tabs around
        /// it and an optional trailing carriage return. Multiline makes ^ and $ work per line. A
        /// line such as "GO 5", or text like "go to", is not a separator.
        /// </summary>
        private static readonly Regex GoLine = new Regex(@"^[ \t]*go[ \t]*\r?$", RegexOptions.IgnoreCase | RegexOptions.Multiline);

        public PgCommands(DbAccessProvider dbAccessProvider) : base(dbAccessProvider, DataSourceTypes.Postgre)
        {
        }

        public override DbConnection GetConnection(string connectionString)
        {
            return new NpgsqlConnection(connectionString);
        }

        public override DbCommand GetCommand(string cmdText, DbConnection connection, DbTransaction transaction = null, params DbParameter[] parameters)
        {
            // The casts require Npgsql objects and throw InvalidCastException for connections of
            // another provider. A null transaction passes through the cast as null.
            var cmd = new NpgsqlCommand(cmdText, (NpgsqlConnection)connection, (NpgsqlTransaction)transaction);
            cmd.Parameters.AddRange(parameters);
            return cmd;
        }

        public override DbParameter GetParameter(string name, object value)
        {
            // Turns a null argument into DBNull.Value so that it is sent as SQL NULL rather than
            // leaving the parameter without a value.
            return new NpgsqlParameter(name, value ?? DBNull.Value);
        }

        private async Task<object> ScalarAsync(DbConnection connection, string sql, CancellationToken cancellationToken, params DbParameter[] parameters)
        {
            using var cmd = GetCommand(sql, connection, null, parameters);
            return await ExecuteScalarAsync(cmd, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs the statement; on failure keeps the message in LastError and gives false.
        /// </summary>
        private async Task<bool> TryNonQueryAsync(DbConnection connection, string sql, CancellationToken cancellationToken, params DbParameter[] parameters)
        {
            try
            {
                using var cmd = GetCommand(sql, connection, null, parameters);
                await ExecuteNonQueryAsync(cmd, cancellationToken).ConfigureAwait(false);
                return true;
            }
            catch (DbException e)
            {
                LastError = e.Message;
                return false;
            }
        }

        private async Task<bool> TableExistsAsync(DbConnection connection, string table, CancellationToken cancellationToken)
        {
            // to_regclass gives NULL for a name that does not resolve, so the query returns a
            // boolean. The `is true` pattern maps any non-true result, DBNull included, to false.
            return await ScalarAsync(connection, "select to_regclass(@t) is not null", cancellationToken, GetParameter("t", table)).ConfigureAwait(false) is true;
        }

        public override async Task<List<DatabaseItem>> GetDatabaseListAsync(ConnectionSettings connectionSettings, DbConnection dbConnection, CancellationToken cancellationToken = default)
        {
            var result = new List<DatabaseItem>();
            // Lists only databases that accept connections and are not templates, sorted by name.
            using var cmd = GetCommand("select datname from pg_database where datallowconn and not datistemplate order by datname", dbConnection);
            using var reader = await ExecuteReaderAsync(cmd, cancellationToken).ConfigureAwait(false);
            while (await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
            {
                result.Add(new DatabaseItem { Title = reader.GetString(0), Entity = DatabaseItem.DBEntity.Database, DbmsType = 2 });
            }
            return result;
        }

        /// <summary>
        /// One column of the database's version row, dbo.verks().
        /// </summary>
        private async Task<string> VerksAsync(DbConnection connection, string column, CancellationToken cancellationToken)
        {
            using var cmd = GetCommand("select * from dbo.verks()", connection);
            using var reader = await ExecuteReaderAsync(cmd, cancellationToken).ConfigureAwait(false);
            // Only the first row of dbo.verks() is read, and no row gives "". Convert.ToString
            // turns a NULL column into "" as well, so a caller cannot tell an empty value from a
            // missing one.
            return await reader.ReadAsync(cancellationToken).ConfigureAwait(false) ? Convert.ToString(reader[column]) : "";
        }

        public override Task<string> GetDbVersionAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            return VerksAsync(connection, "versions", cancellationToken);
        }

        public override Task<string> GetDbBuildAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            return VerksAsync(connection, "build", cancellationToken);
        }

        public override Task<string> GetСomplexName(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            return VerksAsync(connection, "complexname", cancellationToken);
        }

        public override async Task<string> GetDbmsInfoAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            return (string)await ScalarAsync(connection, "select version()", cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// "windows" when the server was built for Windows, else "linux".
        /// </summary>
        public override async Task<string> GetServerOsNameAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            // version() returns a text that names the compiler. A text containing "compiled by
            // Visual C++" or "mingw" therefore gives "windows". Any text without the three markers
            // gives "linux".
            var version = (await GetDbmsInfoAsync(connectionSettings, connection, cancellationToken).ConfigureAwait(false)).ToLower();
            return version.Contains("windows") || version.Contains("mingw") || version.Contains("visual c++") ? "windows" : "linux";
        }

        /// <summary>
        /// PostgreSQL needs no connection settings from the update.
        /// </summary>
        public override Task<bool> TuneConnectionAsync(ConnectionSettings connectionSettings, DbConnection connection, string username, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// PostgreSQL has no database parameters for the update to set.
        /// </summary>
        public override Task<bool> InitDatabaseParametersAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// The wrappers are set up by the XPKS registration scripts; there is nothing to switch
        /// for PostgreSQL around an update.
        /// </summary>
        public override Task<bool> XpksSwitchOnAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        public override Task XpksSwitchOffAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The RMS repair is a SQL Server matter: nothing is repaired on PostgreSQL.
        /// </summary>
        public override Task<bool> RmsRepairAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(false);
        }

        public override Task<bool> InitSysUpdateAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            // Every statement uses "if not exists", so repeated calls succeed and leave existing
            // tables unchanged. The primary key on sys_update is the conflict target that
            // SetScriptStatusAsync's upsert depends on. sys_update_desc has no key, so each run
            // adds its own row. All statements travel in one command text.
            return TryNonQueryAsync(connection,
                "create schema if not exists dbo;" +
                "create table if not exists dbo.sys_update (pack_id varchar(100) not null, pack_build varchar(50) not null, file_name varchar(255) not null," +
                " script_hash varchar(100), status int not null, go_count int not null default 0, task_id varchar(100), date_upd timestamp not null default now()," +
                " primary key (pack_id, pack_build, file_name));" +
                "create table if not exists dbo.sys_update_desc (task_id varchar(100) not null, pack_id varchar(100) not null, description text, version varchar(100)," +
                " build varchar(50), state boolean, pack_name text, username varchar(100) not null default current_user, date_upd timestamp not null default now());" +
                "create table if not exists dbo.sys_update_desc_data (task_id varchar(100) not null, pack_id varchar(100) not null, log_data text, state int," +
                " date_upd timestamp not null default now());",
                cancellationToken);
        }

        public override Task<bool> IsSysUpdateAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            return TableExistsAsync(connection, "dbo.sys_update", cancellationToken);
        }

        public override Task<bool> IsSysUpdateDesc(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            return TableExistsAsync(connection, "dbo.sys_update_desc", cancellationToken);
        }

        public override Task<bool> DropSetupSrvMsgAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            // Drops the message table if it exists; CreateSetupSrvMsgAsync has no "if not exists"
            // on the table, so it fails on an existing table unless this drop runs first.
            return TryNonQueryAsync(connection, "drop table if exists dbo.setupsrv_msg", cancellationToken);
        }

        public override Task<bool> CreateSetupSrvMsgAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            return TryNonQueryAsync(connection, "create schema if not exists dbo; create table dbo.setupsrv_msg (db_name varchar(255), message text)", cancellationToken);
        }

        public override async Task<List<string>> GetSetupSrvMsgAsync(ConnectionSettings connectionSettings, DbConnection connection, string dbName, CancellationToken cancellationToken = default)
        {
            var result = new List<string>();
            // Messages are selected for one database name only, so rows left for other databases
            // in the same table are ignored.
            using var cmd = GetCommand("select message from dbo.setupsrv_msg where db_name = @db", connection, null, GetParameter("db", dbName));
            using var reader = await ExecuteReaderAsync(cmd, cancellationToken).ConfigureAwait(false);
            while (await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
                result.Add(reader.GetString(0));
            return result;
        }

        /// <summary>
        /// Not installed when the script has no row; an installed script counts as not installed
        /// when the package checks hashes and the stored hash differs.
        /// </summary>
        public override async Task<UpdateScript.ScriptStatus> GetScriptStatusAsync(ConnectionSettings connectionSettings, DbConnection connection, UpdateScript script, UpdatePackage pack, CancellationToken cancellationToken = default)
        {
            // pack.Build ?? "" matches how StatusParameters writes the build. Rows for a null
            // build are therefore stored and found under the empty string.
            using var cmd = GetCommand("select status, script_hash from dbo.sys_update where pack_id = @pack and pack_build = @build and file_name = @file", connection, null,
                GetParameter("pack", pack.Guid), GetParameter("build", pack.Build ?? ""), GetParameter("file", script.FileName));
            using var reader = await ExecuteReaderAsync(cmd, cancellationToken).ConfigureAwait(false);
            if (!await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
                return UpdateScript.ScriptStatus.ScriptNotInstalled;
            // The stored int is cast straight to the enum, so any value present in the row comes
            // back as that status.
            var status = (UpdateScript.ScriptStatus)reader.GetInt32(0);
            // The hash is checked only for an installed script in a package that checks hashes. A
            // NULL stored hash counts as "", and case is ignored, so "AB12" matches "ab12". A
            // changed script therefore reads as not installed and is run again.
            if (status == UpdateScript.ScriptStatus.ScriptInstalled && pack.CheckHash &&
                !string.Equals(reader.IsDBNull(1) ? "" : reader.GetString(1), script.ScriptHash, StringComparison.OrdinalIgnoreCase))
                return UpdateScript.ScriptStatus.ScriptNotInstalled;
            return status;
        }

        public override async Task<int> GetScriptGoCountAsync(ConnectionSettings connectionSettings, DbConnection connection, UpdateScript script, string packageBuild, CancellationToken cancellationToken = default)
        {
            // The maximum is taken over every package with this build and file name. With no rows,
            // max() gives NULL, which arrives as DBNull rather than int, so the method returns 0.
            var value = await ScalarAsync(connection, "select max(go_count) from dbo.sys_update where pack_build = @build and file_name = @file", cancellationToken,
                GetParameter("build", packageBuild ?? ""), GetParameter("file", script.FileName)).ConfigureAwait(false);
            return value is int count ? count : 0;
        }

        /// <summary>
        /// Writes the script's row, adding it when missing; a goCount below 0 keeps the stored
        /// count.
        /// </summary>
        public override Task<bool> SetScriptStatusAsync(ConnectionSettings connectionSettings, DbConnection connection, UpdateScript script, UpdateScript.ScriptStatus scriptStatus, string packageBuild, int goCount, string taskId, string packId, CancellationToken cancellationToken = default)
        {
            // A new row gets greatest(@go, 0), so -1 stores 0. On a conflict the stored count is
            // kept when @go is below 0. For example, a stored 3 with goCount -1 stays 3, while
            // goCount 5 makes it 5. The hash, status, task and date are always overwritten.
            return TryNonQueryAsync(connection,
                "insert into dbo.sys_update (pack_id, pack_build, file_name, script_hash, status, go_count, task_id) values (@pack, @build, @file, @hash, @status, greatest(@go, 0), @task) " +
                "on conflict (pack_id, pack_build, file_name) do update set script_hash = excluded.script_hash, status = excluded.status, task_id = excluded.task_id, date_upd = now(), " +
                "go_count = case when @go < 0 then dbo.sys_update.go_count else @go end",
                cancellationToken, StatusParameters(script, scriptStatus, packageBuild, goCount, taskId, packId));
        }

        /// <summary>
        /// Changes the row SetScriptStatusAsync wrote when the script started; false when there is
        /// none.
        /// </summary>
        public override async Task<bool> UpdateScriptStatusAsync(ConnectionSettings connectionSettings, DbConnection connection, UpdateScript script, UpdateScript.ScriptStatus scriptState, string packageBuild, int goCount, string taskId, string packId, CancellationToken cancellationToken = default)
        {
            try
            {
                using var cmd = GetCommand(
                    "update dbo.sys_update set script_hash = @hash, status = @status, task_id = @task, date_upd = now(), go_count = case when @go < 0 then go_count else @go end " +
                    "where pack_id = @pack and pack_build = @build and file_name = @file",
                    connection, null, StatusParameters(script, scriptState, packageBuild, goCount, taskId, packId));
                // The command is executed directly so that the affected-row count is available. A
                // count of 0 means no row matched the package, build and file, and the method
                // reports this rather than inserting a row.
                if (await cmd.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false) > 0)
                    return true;
                // Records a message naming the script, the package and the build, so a caller
                // reading LastError can tell this case from a database error.
                LastError = $"Нет записи о скрипте {script.FileName} пакета {packId} ({packageBuild}).";
                return false;
            }
            catch (DbException e)
            {
                // Only DbException is turned into false; cancellation and other exceptions
                // propagate.
                LastError = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Builds the same seven named parameters for the insert and the update. The null build
        /// becomes "" because pack_build is a not-null key column. The status is passed as its int
        /// value, which is the same form GetScriptStatusAsync casts back.
        /// </summary>
        private DbParameter[] StatusParameters(UpdateScript script, UpdateScript.ScriptStatus status, string packageBuild, int goCount, string taskId, string packId)
        {
            return new[]
            {
                GetParameter("pack", packId), GetParameter("build", packageBuild ?? ""), GetParameter("file", script.FileName),
                GetParameter("hash", script.ScriptHash), GetParameter("status", (int)status), GetParameter("go", goCount), GetParameter("task", taskId)
            };
        }

        public override Task<bool> HeadInsertSysUpdateDescAsync(ConnectionSettings connectionSettings, DbConnection connection, string taskId, string packId, string desc, string version, string build, bool state, string packName, CancellationToken cancellationToken = default)
        {
            // Adds one header row per package run. The username and date_upd columns are filled by
            // their column defaults, current_user and now().
            return TryNonQueryAsync(connection,
                "insert into dbo.sys_update_desc (task_id, pack_id, description, version, build, state, pack_name) values (@task, @pack, @desc, @version, @build, @state, @name)",
                cancellationToken, GetParameter("task", taskId), GetParameter("pack", packId), GetParameter("desc", desc), GetParameter("version", version),
                GetParameter("build", build), GetParameter("state", state), GetParameter("name", packName));
        }

        public override Task<bool> LogInsertSysUpdateDescDataAsync(ConnectionSettings connectionSettings, DbConnection connection, string taskId, string packId, string logData, int state, CancellationToken cancellationToken = default)
        {
            // Each call adds a separate log row. The history query joins these rows to their
            // header by task_id and pack_id.
            return TryNonQueryAsync(connection,
                "insert into dbo.sys_update_desc_data (task_id, pack_id, log_data, state) values (@task, @pack, @log, @state)",
                cancellationToken, GetParameter("task", taskId), GetParameter("pack", packId), GetParameter("log", logData), GetParameter("state", state));
        }

        /// <summary>
        /// The package runs recorded in the database, newest first, each with its log.
        /// </summary>
        public override async Task<DataSet> GetUpdateHistoryAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            var result = new DataSet();
            // Without the header table, the DataSet is returned with no tables at all, not with an
            // empty table.
            if (!await IsSysUpdateDesc(connectionSettings, connection, cancellationToken).ConfigureAwait(false))
                return result;
            // With the left join, a run that has several log rows appears once per row. A run with
            // none appears once, with a NULL setupsrv_log. The aliases give the column names that
            // callers of the history read.
            using var cmd = GetCommand(
                "select d.version, d.build, d.date_upd as date, d.username, d.pack_name as upd_report, l.log_data as setupsrv_log " +
                "from dbo.sys_update_desc d left join dbo.sys_update_desc_data l on l.task_id = d.task_id and l.pack_id = d.pack_id order by d.date_upd desc",
                connection);
            using var reader = await ExecuteReaderAsync(cmd, cancellationToken).ConfigureAwait(false);
            var table = new DataTable();
            table.Load(reader);
            result.Tables.Add(table);
            return result;
        }

        /// <summary>
        /// Batches are the pieces between lines holding only "GO"; the last piece is always given,
        /// complete only when endOfFile is set.
        /// </summary>
        public override Task<List<string>> SplitScriptAsync(string scriptText, bool endOfFile, CancellationToken cancellationToken = default)
        {
            // For example, "a\r\ngo\r\nb" gives "a\r\n" and "\nb", because $ stops before the line
            // feed and leaves it in the next piece. A script ending in a "go" line gives an empty
            // last piece. An empty script gives a list with one empty string.
            return Task.FromResult(GoLine.Split(scriptText).ToList());
        }

        /// <summary>
        /// Size of the database in MB.
        /// </summary>
        public override async Task<long> GetDataFileSizeAsync(ConnectionSettings connectionSettings, DbConnection connection, string db, CancellationToken cancellationToken)
        {
            // pg_database_size returns bytes as bigint, and the integer division keeps it bigint,
            // so unboxing to long works. For example, 1,572,864,000 bytes gives 1500, and any
            // remainder below 1 MB is dropped.
            return (long)await ScalarAsync(connection, "select pg_database_size(@db) / 1024 / 1024", cancellationToken, GetParameter("db", db)).ConfigureAwait(false);
        }

        /// <summary>
        /// PostgreSQL keeps no log file per database: 0 MB.
        /// </summary>
        public override Task<long> GetLogFileSizeAsync(ConnectionSettings connectionSettings, DbConnection connection, string db, CancellationToken cancellationToken)
        {
            return Task.FromResult(0L);
        }

        /// <summary>
        /// PostgreSQL does not tell the free space of its drives through SQL, so no drive is
        /// listed.
        /// </summary>
        public override Task<List<DriveItem>> GetDriveSizeAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(new List<DriveItem>());
        }

        /// <summary>
        /// Drops the database through a connection of its own to the settings' database (the
        /// caller sets the master one).
        /// </summary>
        public override async Task DeleteDatabaseAsync(ConnectionSettings connectionSettings, string dbName, CancellationToken cancellationToken = default)
        {
            // A connection of its own is needed because PostgreSQL refuses to drop the database a
            // session is connected to. The drop still fails while other sessions use that
            // database.
            using var connection = await GetOpenConnectionAsync(connectionSettings, cancellationToken).ConfigureAwait(false);
            // A database name cannot be a parameter, so it is quoted as an identifier instead. The
            // name is wrapped in double quotes with any inner quote doubled, which keeps case and
            // special characters intact.
            using var cmd = GetCommand("drop database " + new NpgsqlCommandBuilder().QuoteIdentifier(dbName), connection);
            await ExecuteNonQueryAsync(cmd, cancellationToken).ConfigureAwait(false);
        }
    }
}
