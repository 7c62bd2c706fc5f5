/*
 * Carries out server administration over ADO.NET SqlClient, one call at a time: each public method
 * unpacks its positional arguments, hands them to a private helper that opens a new connection,
 * binds the values as @p0..@pn, runs the T-SQL and disposes the connection before returning. No
 * state lives on the instance or between calls, so a method that runs several statements (repairs,
 * reindexing, restoring users) runs each one in its own session. Statement failures reach callers
 * in two ways. InfoResult-returning methods catch SqlException into Success and InfoMessage; the
 * others let it propagate and return true only after success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.SqlAdministrator.Configuration;
using Allabex.SqlAdministrator.DomainObjects.DataHelpers;

namespace Allabex.SqlAdministrator.DomainObjects
{
    /// <summary>
    /// The SQL Server operations of the administrator, run by DomainProxy for
    /// DBServerOperationsController: each reads its arguments by position, connects with the
    /// administrator's connection string (<see cref="SQLAdminSettings.ConnectionString"/>) to the
    /// database it works in and runs its statements with parameters; names of databases and other
    /// objects are quoted by the server (quotename). The operations on the complex's own tables
    /// and procedures (users, groups, profiles, report and messaging servers) are not part of this
    /// code and say so.
    /// </summary>
    public class SqlAdminSqlServerHelper
    {
        #region Connection and statements

        /// <summary>
        /// Gives the raw positional value; callers cast it to the type they expect, so a value of
        /// another type fails there with InvalidCastException.
        /// </summary>
        private static object Arg(CommandArguments arguments, int index)
        {
            return arguments.Arguments[index];
        }

        /// <summary>
        /// A null argument stays null, which Open reads as "keep the catalog" and Command binds as
        /// DBNull; any other value goes through ToString, so a boxed true becomes "True".
        /// </summary>
        private static string StringArg(CommandArguments arguments, int index)
        {
            var value = arguments.Arguments[index];
            return value == null ? null : value.ToString();
        }

        /// <summary>
        /// The returned connection is already open and belongs to the caller, who must dispose it.
        /// A database name replaces InitialCatalog, so Open(cs, "master") works in master whatever
        /// catalog cs names; null or empty keeps the catalog of the connection string.
        /// </summary>
        private static SqlConnection Open(string connectionString, string database)
        {
            var builder = new SqlConnectionStringBuilder(connectionString);
            if (!string.IsNullOrEmpty(database))
                builder.InitialCatalog = database;
            var connection = new SqlConnection(builder.ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// All operations except TestConnection use the administrator's configured connection
        /// string.
        /// </summary>
        private static SqlConnection Open(string database)
        {
            return Open(SQLAdminSettings.ConnectionString, database);
        }

        private static SqlCommand Command(SqlConnection connection, string sql, object[] parameters)
        {
            // No time limit: backups, restores and checks of large databases run long.
            var command = new SqlCommand(sql, connection) { CommandTimeout = 0 };
            for (int i = 0; i < parameters.Length; i++)
                command.Parameters.AddWithValue("@p" + i, parameters[i] ?? DBNull.Value);
            return command;
        }

        /// <summary>
        /// Runs the statement in the database; parameters are @p0, @p1, ...
        /// </summary>
        private static DataSet Query(string database, string sql, params object[] parameters)
        {
            // The adapter adds one DataTable per result set the batch returns. The DataSet stays
            // usable after the connection is disposed at the end of the using block.
            using (var connection = Open(database))
            using (var adapter = new SqlDataAdapter(Command(connection, sql, parameters)))
            {
                var result = new DataSet();
                adapter.Fill(result);
                return result;
            }
        }

        /// <summary>
        /// Only the first result set is kept. A batch that returns none, such as pure DDL, yields
        /// an empty DataTable, so callers never receive null.
        /// </summary>
        private static DataTable QueryTable(string database, string sql, params object[] parameters)
        {
            var result = Query(database, sql, parameters);
            return result.Tables.Count > 0 ? result.Tables[0] : new DataTable();
        }

        /// <summary>
        /// ExecuteScalar gives the first column of the first row, null when there are no rows, and
        /// DBNull.Value when that cell is NULL.
        /// </summary>
        private static object Scalar(string database, string sql, params object[] parameters)
        {
            using (var connection = Open(database))
            using (var command = Command(connection, sql, parameters))
                return command.ExecuteScalar();
        }

        /// <summary>
        /// Runs the statement and gives the messages of the server (PRINT, DBCC output, errors of
        /// low severity), one per line.
        /// </summary>
        private static string Execute(string database, string sql, params object[] parameters)
        {
            // The handler is attached before the command runs so that every informational message
            // raised during execution is captured in order. Errors above severity 10 are not
            // collected here; they throw SqlException out of ExecuteNonQuery.
            using (var connection = Open(database))
            {
                var messages = new StringBuilder();
                connection.InfoMessage += (sender, e) => messages.AppendLine(e.Message);
                using (var command = Command(connection, sql, parameters))
                    command.ExecuteNonQuery();
                return messages.ToString();
            }
        }

        /// <summary>
        /// Only SqlException becomes a failed InfoResult; other exceptions, such as a malformed
        /// connection string, still propagate. On failure the message holds just the exception
        /// text, not the messages printed before it.
        /// </summary>
        private static InfoResult ExecuteInfo(string database, string sql, params object[] parameters)
        {
            try
            {
                return new InfoResult(true, Execute(database, sql, parameters));
            }
            catch (SqlException ex)
            {
                return new InfoResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Splitting on both CR and LF with empty entries removed turns "a\r\n\r\nb\r\n" into
        /// exactly two rows, "a" and "b", so blank lines never appear.
        /// </summary>
        private static DataTable MessagesTable(string messages)
        {
            var table = new DataTable("messages");
            table.Columns.Add("message", typeof(string));
            foreach (var line in messages.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                table.Rows.Add(line);
            return table;
        }

        /// <summary>
        /// Returns the exception instead of throwing it, so each stub below can be a single throw
        /// statement whatever its declared return type.
        /// </summary>
        private static Exception ProductOperation(string operation)
        {
            return new NotSupportedException(string.Format(
                "Операция '{0}' выполняется процедурами базы данных комплекса, которых нет в этом коде.", operation));
        }

        #endregion

        #region Connection and server

        /// <summary>
        /// Connects with the connection string given as the first argument; throws when it cannot.
        /// </summary>
        public object TestConnection(CommandArguments arguments)
        {
            // Uses the connection string from the first argument rather than the configured one
            // and keeps its own catalog; the connection is closed at once and null means success.
            // A bad string fails in SqlConnectionStringBuilder with ArgumentException; an
            // unreachable server fails with SqlException from Open.
            using (Open(StringArg(arguments, 0), null))
                return null;
        }

        /// <summary>
        /// Runs the statement given by the code (second argument) in the database (first argument).
        /// </summary>
        public DataSet GetDataSet(CommandArguments arguments)
        {
            // The code is executed as given with no parameters; a null or empty database name
            // leaves the configured catalog in place.
            return Query(StringArg(arguments, 0), StringArg(arguments, 1));
        }

        public string GetServerInfo(CommandArguments arguments)
        {
            return (string)Scalar("master", "select @@version");
        }

        public string GetCurrentUsername(CommandArguments arguments)
        {
            // Reports the login of this helper's own session, that is, the login given by the
            // configured connection string.
            return (string)Scalar("master", "select suser_sname()");
        }

        public DataSet GetSysAdmins(CommandArguments arguments)
        {
            // is_srvrolemember is evaluated for each server principal, so the result lists
            // principals for which it returns 1.
            return Query("master", "select name from sys.server_principals where is_srvrolemember('sysadmin', name) = 1 order by name");
        }

        /// <summary>
        /// The sessions in the database, in the column order FormDataBaseProcessesInfo reads them.
        /// </summary>
        public DataTable GetDataBaseProcessesInfo(CommandArguments arguments)
        {
            // db_id of an unknown name is NULL, which matches no row and gives an empty table.
            // rtrim removes the padding of the fixed-width text columns of sysprocesses. This
            // query's own session is connected to master, so it appears only when the database
            // asked for is master.
            return QueryTable("master",
                "select spid, blocked, open_tran, cpu, db_name(dbid) as dbname, rtrim(loginame) as loginame, rtrim(hostname) as hostname, " +
                "rtrim(status) as status, rtrim(cmd) as cmd, rtrim(program_name) as program_name from master..sysprocesses where dbid = db_id(@p0) order by spid",
                StringArg(arguments, 0));
        }

        public object KillProcess(CommandArguments arguments)
        {
            // KILL accepts no variable, so the statement text is built; the double cast makes only
            // an integer reach exec, e.g. "57" becomes "kill 57". Non-numeric text fails the
            // conversion with SqlException before anything is killed.
            Execute("master", "declare @s nvarchar(100) = N'kill ' + cast(cast(@p0 as int) as nvarchar(20)); exec(@s)", StringArg(arguments, 0));
            return true;
        }

        public string GetConnectionNumber(CommandArguments arguments)
        {
            // Counts the same sessions as GetDataBaseProcessesInfo. For "master" the count
            // includes the helper's own session running this query.
            return Convert.ToString(Scalar("master", "select count(*) from master..sysprocesses where dbid = db_id(@p0)", StringArg(arguments, 0)));
        }

        public DataTable GetDataBaseNameList(CommandArguments arguments)
        {
            return QueryTable("master", "select name from sys.databases order by name");
        }

        /// <summary>
        /// The drives of the server ("name": "C:\") when the folder (second argument) is empty, else
        /// the folders and files of the folder ("subdirectory", "is_file"), as FormServerFolder reads them.
        /// </summary>
        public DataSet GetAvailableFolder(CommandArguments arguments)
        {
            // The folder comes from the second argument; null or empty switches to the drive list.
            var path = StringArg(arguments, 1);
            if (string.IsNullOrEmpty(path))
                return Query("master", "declare @d table (drive nvarchar(4), free int); insert @d exec master.sys.xp_fixeddrives; " +
                    "select drive + N':\\' as name from @d order by drive");
            // Depth 1 lists only the direct children; the file flag 1 makes files appear too.
            // Sorting by is_file puts folders (0) before files (1), each group by name.
            return Query("master", "declare @t table (subdirectory nvarchar(4000), depth int, is_file int); " +
                "insert @t exec master.sys.xp_dirtree @p0, 1, 1; select subdirectory, is_file from @t order by is_file, subdirectory", path);
        }

        /// <summary>
        /// Runs the user's query (second argument) in the database (first argument): its result
        /// sets, the server's messages and the database the session ended in.
        /// </summary>
        public InfoResult ExecQuery(CommandArguments arguments)
        {
            // DbName starts as the requested database so it is still set when opening the
            // connection itself fails.
            var result = new InfoResult { DbName = StringArg(arguments, 0) };
            var messages = new StringBuilder();
            try
            {
                using (var connection = Open(StringArg(arguments, 0)))
                {
                    connection.InfoMessage += (sender, e) => messages.AppendLine(e.Message);
                    // The user's text is sent verbatim with no parameters and may hold several
                    // statements and result sets.
                    using (var adapter = new SqlDataAdapter(Command(connection, StringArg(arguments, 1), new object[0])))
                    {
                        result.Data = new DataSet();
                        // Fill returns the number of rows added to the DataSet across all result
                        // sets, so a batch that only updates rows reports 0.
                        var rows = adapter.Fill(result.Data);
                        messages.AppendLine(string.Format("({0} строк обработано)", rows));
                    }
                    // Read after execution, so a USE inside the user's query is reflected and the
                    // caller learns which database the session ended in.
                    result.DbName = connection.Database;
                }
                result.Success = true;
            }
            catch (SqlException ex)
            {
                // The error is appended after any messages already printed, so output produced
                // before the failure is kept.
                messages.AppendLine(ex.Message);
                result.Success = false;
            }
            result.InfoMessage = messages.ToString();
            return result;
        }

        #endregion

        #region Databases

        public object CreateDatabase(CommandArguments arguments)
        {
            var dbName = StringArg(arguments, 0);
            var dbPath = StringArg(arguments, 1);
            // With no path the server places the files in its default locations.
            if (string.IsNullOrEmpty(dbPath))
            {
                Execute("master", "declare @s nvarchar(max) = N'create database ' + quotename(@p0); exec(@s)", dbName);
            }
            else
            {
                // Normalises the folder to end in one separator: "D:\Data" and "D:\Data\" both
                // give "D:\Data\"; a path containing "/", such as "/var/opt/data", gets "/"
                // instead. The files become folder + name + ".mdf" and folder + name + "_log.ldf".
                var folder = dbPath.TrimEnd('\\', '/') + (dbPath.Contains("/") ? "/" : "\\");
                // quotename with a single quote as delimiter turns a path into a T-SQL string
                // literal and doubles any quote inside it; the logical names are bracket-quoted.
                Execute("master",
                    "declare @s nvarchar(max) = N'create database ' + quotename(@p0) + N' on primary (name = ' + quotename(@p0) + " +
                    "N', filename = ' + quotename(@p1, '''') + N') log on (name = ' + quotename(@p0 + N'_log') + N', filename = ' + quotename(@p2, '''') + N')'; exec(@s)",
                    dbName, folder + dbName + ".mdf", folder + dbName + "_log.ldf");
            }
            return true;
        }

        public object DeleteDataBase(CommandArguments arguments)
        {
            // The statement fails with SqlException while other sessions use the database, and
            // that exception propagates.
            Execute("master", "declare @s nvarchar(max) = N'drop database ' + quotename(@p0); exec(@s)", StringArg(arguments, 0));
            return true;
        }

        public object IfExistsDataBase(CommandArguments arguments)
        {
            // Exact name comparison under the server's collation; the boxed bool is true when one
            // row matches.
            return Convert.ToInt32(Scalar("master", "select count(*) from sys.databases where name = @p0", StringArg(arguments, 0))) > 0;
        }

        public object RenameDataBase(CommandArguments arguments)
        {
            Execute("master", "declare @s nvarchar(max) = N'alter database ' + quotename(@p0) + N' modify name = ' + quotename(@p1); exec(@s)",
                StringArg(arguments, 0), StringArg(arguments, 1));
            return true;
        }

        public object DetachDataBase(CommandArguments arguments)
        {
            // sp_detach_db takes the name as a plain parameter, so no dynamic statement is needed.
            Execute("master", "exec sp_detach_db @dbname = @p0", StringArg(arguments, 0));
            return true;
        }

        /// <summary>
        /// Attaches the database from its files: the Hashtable (third argument) gives the file
        /// names as its values; the owner (second argument) is set when given.
        /// </summary>
        public string AttachDataBase(CommandArguments arguments)
        {
            var dbName = StringArg(arguments, 0);
            var owner = StringArg(arguments, 1);
            // Only the Hashtable values, the file paths, are used; its keys are ignored.
            var files = (Hashtable)Arg(arguments, 2);
            var parameters = new List<object> { dbName };
            var sql = new StringBuilder("declare @s nvarchar(max) = N'create database ' + quotename(@p0) + N' on '");
            foreach (DictionaryEntry file in files)
            {
                // @p0 is the database name, so the first file is @p1 and no separator is written;
                // from the second file on, parameters.Count > 1 adds ", ". Two files give "create
                // database [X] on (filename = 'a.mdf'), (filename = 'a_log.ldf') for attach". An
                // empty Hashtable leaves "on  for attach", which the server rejects with
                // SqlException.
                sql.AppendFormat(" + {0}N'(filename = ' + quotename(@p{1}, '''') + N')'", parameters.Count > 1 ? "N', ' + " : "", parameters.Count);
                parameters.Add(file.Value.ToString());
            }
            sql.Append(" + N' for attach'; exec(@s)");
            var messages = Execute("master", sql.ToString(), parameters.ToArray());
            // Runs in the new database, so it is reached only after the attach succeeded;
            // otherwise Execute has already thrown. The messages of both steps are concatenated.
            if (!string.IsNullOrEmpty(owner))
                messages += Execute(dbName, "exec sp_changedbowner @loginame = @p0", owner);
            return messages;
        }

        /// <summary>
        /// Files of the database in a primary data file (the path of an .mdf on the server).
        /// </summary>
        public DataSet MdfInfo(CommandArguments arguments)
        {
            // The path is quoted as a string literal for the dynamic DBCC statement; the numeric
            // option is passed through as it stands.
            return Query("master", "declare @s nvarchar(max) = N'dbcc checkprimaryfile(' + quotename(@p0, '''') + N', 3)'; exec(@s)", StringArg(arguments, 0));
        }

        public object ChangeDbSingleUserMode(CommandArguments arguments)
        {
            // The bool is sent as a bit, so @p1 = 1 selects single-user mode. "with rollback
            // immediate" rolls back the open transactions of other sessions and disconnects them
            // instead of waiting.
            Execute("master",
                "declare @s nvarchar(max) = N'alter database ' + quotename(@p0) + case when @p1 = 1 then N' set single_user with rollback immediate' else N' set multi_user' end; exec(@s)",
                StringArg(arguments, 0), (bool)Arg(arguments, 1));
            return true;
        }

        public object TruncationDataBase(CommandArguments arguments)
        {
            // DBCC SHRINKDATABASE accepts the database name as a parameter value, so no quoting is
            // needed.
            Execute("master", "dbcc shrinkdatabase(@p0)", StringArg(arguments, 0));
            return true;
        }

        /// <summary>
        /// The tables of the database as the table dialogs list them: the tick (0), then the name.
        /// </summary>
        public DataTable GetDataBaseTable(CommandArguments arguments)
        {
            // The constant 0 column gives each row an unticked check box; names come as
            // "schema.table", the form ForTables and ReIndexationTable receive back.
            return QueryTable(StringArg(arguments, 0),
                "select 0 as [checked], s.name + '.' + t.name as name from sys.tables t join sys.schemas s on s.schema_id = t.schema_id order by s.name, t.name");
        }

        public InfoResult CheckDataBase(CommandArguments arguments)
        {
            // Consistency errors above severity 10 raise SqlException, which gives Success false
            // with that error's text.
            return ExecuteInfo("master", "dbcc checkdb(@p0)", StringArg(arguments, 0));
        }

        public InfoResult CheckDataBaseTable(CommandArguments arguments)
        {
            return ForTables(arguments, "dbcc checktable(@p0)");
        }

        /// <summary>
        /// Repairs the database with the rebuild of damaged indexes, in single-user mode.
        /// </summary>
        public InfoResult RepairDataBase(CommandArguments arguments)
        {
            // DBCC repair options require single-user mode, so the batch switches the database to
            // single-user, repairs it and returns it to multi-user, in that order.
            return ExecuteInfo("master",
                "declare @s nvarchar(max) = N'alter database ' + quotename(@p0) + N' set single_user with rollback immediate'; exec(@s); " +
                "dbcc checkdb(@p0, repair_rebuild); " +
                "set @s = N'alter database ' + quotename(@p0) + N' set multi_user'; exec(@s)", StringArg(arguments, 0));
        }

        public InfoResult RepairDataBaseTable(CommandArguments arguments)
        {
            var dbName = StringArg(arguments, 0);
            // Each step runs in its own connection from master. If single-user mode cannot be set,
            // nothing else runs and that failure is returned.
            var single = ExecuteInfo("master", "declare @s nvarchar(max) = N'alter database ' + quotename(@p0) + N' set single_user with rollback immediate'; exec(@s)", dbName);
            if (!single.Success)
                return single;
            var result = ForTables(arguments, "dbcc checktable(@p0, repair_rebuild)");
            // Multi-user mode is restored even when some tables failed; its messages are appended,
            // and Success stays true only if every step succeeded.
            var multi = ExecuteInfo("master", "declare @s nvarchar(max) = N'alter database ' + quotename(@p0) + N' set multi_user'; exec(@s)", dbName);
            result.InfoMessage += multi.InfoMessage;
            result.Success &= multi.Success;
            return result;
        }

        /// <summary>
        /// The second argument must be a List&lt;string&gt; of table names. Each table runs in a
        /// separate connection to the database, so in single-user mode the connections take turns.
        /// The result is successful only if every table succeeded; an empty list gives success with
        /// an empty message.
        /// </summary>
        private static InfoResult ForTables(CommandArguments arguments, string sql)
        {
            var dbName = StringArg(arguments, 0);
            var result = new InfoResult(true, "");
            foreach (var table in (List<string>)Arg(arguments, 1))
            {
                var one = ExecuteInfo(dbName, sql, table);
                result.InfoMessage += one.InfoMessage;
                result.Success &= one.Success;
            }
            return result;
        }

        public object ReIndexationTable(CommandArguments arguments)
        {
            // The table name from the second argument is placed into the statement as it stands,
            // so a "schema.table" name resolves with its schema. object_id returning NULL makes a
            // missing table a silent no-op that still returns true.
            Execute(StringArg(arguments, 0), "declare @s nvarchar(max) = N'alter index all on ' + @p0 + N' rebuild'; if object_id(@p0) is not null exec(@s)",
                StringArg(arguments, 1));
            return true;
        }

        /// <summary>
        /// Reorganizes the indexes fragmented by more than 10 percent; gives their fragmentation
        /// before and after.
        /// </summary>
        public DataSet IndexDefragmentation(CommandArguments arguments)
        {
            // db_id() refers to the database the query runs in. 'LIMITED' is the fastest scan
            // mode, and the "i.name is not null" filter leaves out heaps, which have no named
            // index to reorganise.
            const string stats =
                "select object_schema_name(s.object_id) + '.' + object_name(s.object_id) as [table], i.name as [index], s.avg_fragmentation_in_percent " +
                "from sys.dm_db_index_physical_stats(db_id(), null, null, null, 'LIMITED') s join sys.indexes i on i.object_id = s.object_id and i.index_id = s.index_id " +
                "where i.name is not null and s.avg_fragmentation_in_percent > 10";
            var dbName = StringArg(arguments, 0);
            var before = Query(dbName, stats);
            // Each fragmented index is reorganised in its own connection; the index name is
            // bracket-quoted while the "schema.table" name is used as given.
            foreach (DataRow row in before.Tables[0].Rows)
                Execute(dbName, "declare @s nvarchar(max) = N'alter index ' + quotename(@p1) + N' on ' + @p0 + N' reorganize'; exec(@s)", row["table"], row["index"]);
            var after = Query(dbName, stats);
            var result = new DataSet();
            // Tables are copied because a DataTable already owned by one DataSet cannot be added
            // to another. The result holds the before state as table 0 and the after state as
            // table 1.
            result.Tables.Add(before.Tables[0].Copy());
            result.Tables.Add(after.Tables[0].Copy());
            return result;
        }

        #endregion

        #region Backup and restore

        public object BackUpDataBase(CommandArguments arguments)
        {
            // "with init" overwrites the backup sets already in the file instead of appending to
            // it.
            Execute("master", "declare @s nvarchar(max) = N'backup database ' + quotename(@p0) + N' to disk = ' + quotename(@p1, '''') + N' with init'; exec(@s)",
                StringArg(arguments, 0), StringArg(arguments, 1));
            return true;
        }

        public DataSet GetDatabaseBackups(CommandArguments arguments)
        {
            // This caller takes the row limit from the third argument; BackUpDataBaseShow takes it
            // from the second.
            return Backups(StringArg(arguments, 0), Convert.ToInt32(Arg(arguments, 2)));
        }

        public DataSet BackUpDataBaseShow(CommandArguments arguments)
        {
            return Backups(StringArg(arguments, 0), Convert.ToInt32(Arg(arguments, 1)));
        }

        private static DataSet Backups(string dbName, int number)
        {
            // top (@p1) with descending finish date returns the newest backups, e.g. 5 gives the
            // five most recent. The join yields one row per media file, and size is exposed as
            // backup_size_c.
            return Query("msdb",
                "select top (@p1) b.backup_start_date, b.backup_finish_date, b.type, b.backup_size as backup_size_c, m.physical_device_name " +
                "from msdb.dbo.backupset b join msdb.dbo.backupmediafamily m on m.media_set_id = b.media_set_id " +
                "where b.database_name = @p0 order by b.backup_finish_date desc", dbName, number);
        }

        public DataTable GetDefaultBackupsSettings(CommandArguments arguments)
        {
            return QueryTable("master",
                "select cast(serverproperty('InstanceDefaultDataPath') as nvarchar(400)) as DataPath, cast(serverproperty('InstanceDefaultLogPath') as nvarchar(400)) as LogPath");
        }

        public DataTable GetBackUpFileInfo(CommandArguments arguments)
        {
            // The backup path is quoted as a literal; the first result set lists the logical and
            // physical files, whose logical names are the keys RestoreDataBase expects.
            return QueryTable("master", "declare @s nvarchar(max) = N'restore filelistonly from disk = ' + quotename(@p0, ''''); exec(@s)", StringArg(arguments, 0));
        }

        /// <summary>
        /// Restores the database from the backup file, moving each logical file (key of the
        /// Hashtable) to its new place (value); gives the server's messages.
        /// </summary>
        public DataTable RestoreDataBase(CommandArguments arguments)
        {
            var parameters = new List<object> { StringArg(arguments, 0), StringArg(arguments, 1) };
            // "with replace" lets the restore overwrite an existing database of the same name.
            var sql = new StringBuilder("declare @s nvarchar(max) = N'restore database ' + quotename(@p0) + N' from disk = ' + quotename(@p1, '''') + N' with replace'");
            // Each entry uses the next two parameter numbers, so the first gives @p2/@p3 and the
            // second @p4/@p5. {"Sales": "E:\Sales.mdf"} appends ", move 'Sales' to
            // 'E:\Sales.mdf'". An empty Hashtable restores the files to their recorded places.
            foreach (DictionaryEntry file in (Hashtable)Arg(arguments, 2))
            {
                sql.AppendFormat(" + N', move ' + quotename(@p{0}, '''') + N' to ' + quotename(@p{1}, '''')", parameters.Count, parameters.Count + 1);
                parameters.Add(file.Key.ToString());
                parameters.Add(file.Value.ToString());
            }
            sql.Append("; exec(@s)");
            // The server's restore messages come back one per row through MessagesTable.
            return MessagesTable(Execute("master", sql.ToString(), parameters.ToArray()));
        }

        #endregion

        #region Logins and users

        public InfoResult RestoreSingleUser(CommandArguments arguments)
        {
            // Runs in the database from the first argument and relinks the single user named by
            // the second argument.
            return ExecuteInfo(StringArg(arguments, 0), "exec sp_change_users_login 'Auto_Fix', @p0", StringArg(arguments, 1));
        }

        /// <summary>
        /// Links every user of the database that has lost its login to the login of the same name.
        /// </summary>
        public InfoResult RestoreUsers(CommandArguments arguments)
        {
            var dbName = StringArg(arguments, 0);
            var result = new InfoResult(true, "");
            // The 'Report' action lists the users of the database whose login link is lost, in a
            // UserName column. Each one is fixed in its own connection, and a single failure marks
            // the whole result as failed. No orphaned users gives success with an empty message.
            foreach (DataRow row in QueryTable(dbName, "exec sp_change_users_login 'Report'").Rows)
            {
                var one = ExecuteInfo(dbName, "exec sp_change_users_login 'Auto_Fix', @p0", row["UserName"]);
                result.InfoMessage += one.InfoMessage;
                result.Success &= one.Success;
            }
            return result;
        }

        public object DeleteUser(CommandArguments arguments)
        {
            var dbName = StringArg(arguments, 0);
            var deleteLogin = (bool)Arg(arguments, 2);
            // Each name serves as both the user name and the login name. The user is dropped first
            // and only if it exists in the database. The login drop has no existence check, so a
            // failure there throws and stops the loop before the remaining names.
            foreach (var login in (List<string>)Arg(arguments, 1))
            {
                Execute(dbName, "declare @s nvarchar(max) = N'drop user ' + quotename(@p0); if user_id(@p0) is not null exec(@s)", login);
                if (deleteLogin)
                    Execute("master", "declare @s nvarchar(max) = N'drop login ' + quotename(@p0); exec(@s)", login);
            }
            return true;
        }

        public string ChangePassword(CommandArguments arguments)
        {
            // The login name comes from the second argument and the password from the third; the
            // password is quoted as a string literal.
            return Execute("master", "declare @s nvarchar(max) = N'alter login ' + quotename(@p0) + N' with password = ' + quotename(@p1, ''''); exec(@s)",
                StringArg(arguments, 1), StringArg(arguments, 2));
        }

        #endregion

        #region SQL Agent jobs

        public DataSet GetJob(CommandArguments arguments)
        {
            // The job id string is parsed before any query, so a malformed id throws
            // FormatException without contacting the server.
            var job = Query("msdb", "exec msdb.dbo.sp_help_job @job_id = @p0", new Guid(StringArg(arguments, 0)));
            // FormAddEditJob reads the step's command as "cmd".
            if (job.Tables.Count > 1 && job.Tables[1].Columns.Contains("command"))
                job.Tables[1].Columns["command"].ColumnName = "cmd";
            return job;
        }

        public object CreateJob(CommandArguments arguments)
        {
            // The whole argument array is bound by position. @p0 is the name used for the job, its
            // step and its schedule; @p1 sets enabled, @p2 the database, @p3 the command, and @p4
            // to @p13 the schedule. Everything runs as one batch in which the output @id links the
            // step, the schedule and the target server to the new job.
            Execute("msdb",
                "declare @id uniqueidentifier; " +
                "exec msdb.dbo.sp_add_job @job_name = @p0, @enabled = @p1, @job_id = @id output; " +
                "exec msdb.dbo.sp_add_jobstep @job_id = @id, @step_name = @p0, @database_name = @p2, @command = @p3; " +
                "exec msdb.dbo.sp_add_jobschedule @job_id = @id, @name = @p0, @freq_type = @p4, @freq_interval = @p5, @freq_subday_type = @p6, " +
                "@freq_subday_interval = @p7, @freq_relative_interval = @p8, @freq_recurrence_factor = @p9, @active_start_date = @p10, " +
                "@active_end_date = @p11, @active_start_time = @p12, @active_end_time = @p13; " +
                "exec msdb.dbo.sp_add_jobserver @job_id = @id",
                arguments.Arguments);
            return true;
        }

        public object EditJob(CommandArguments arguments)
        {
            // The argument at position 0 is converted to a Guid; the others are bound by the same
            // positions they hold in the arguments. The step to update comes from @p6, and the
            // schedule changed is one schedule found for the job in sysjobschedules.
            Execute("msdb",
                "declare @id uniqueidentifier = @p0; " +
                "exec msdb.dbo.sp_update_job @job_id = @id, @new_name = @p2, @enabled = @p3; " +
                "exec msdb.dbo.sp_update_jobstep @job_id = @id, @step_id = @p6, @database_name = @p4, @command = @p5; " +
                "declare @schedule int = (select top 1 schedule_id from msdb.dbo.sysjobschedules where job_id = @id); " +
                "exec msdb.dbo.sp_update_schedule @schedule_id = @schedule, @freq_type = @p7, @freq_interval = @p8, @freq_subday_type = @p9, " +
                "@freq_subday_interval = @p10, @freq_relative_interval = @p11, @freq_recurrence_factor = @p12, @active_start_date = @p13, " +
                "@active_end_date = @p14, @active_start_time = @p15, @active_end_time = @p16",
                new Guid(StringArg(arguments, 0)), Arg(arguments, 1), Arg(arguments, 2), Arg(arguments, 3), Arg(arguments, 4), Arg(arguments, 5),
                Arg(arguments, 6), Arg(arguments, 7), Arg(arguments, 8), Arg(arguments, 9), Arg(arguments, 10), Arg(arguments, 11), Arg(arguments, 12),
                Arg(arguments, 13), Arg(arguments, 14), Arg(arguments, 15), Arg(arguments, 16));
            return true;
        }

        public object DeleteJob(CommandArguments arguments)
        {
            // Deleting by job id also removes the job's steps and schedules as part of
            // sp_delete_job.
            Execute("msdb", "exec msdb.dbo.sp_delete_job @job_id = @p0", new Guid(StringArg(arguments, 0)));
            return true;
        }

        public InfoResult RunJob(CommandArguments arguments)
        {
            // When the server returns no message for a successful start, a fixed notice is set so
            // the caller always has text to show.
            var result = ExecuteInfo("msdb", "exec msdb.dbo.sp_start_job @job_id = @p0", new Guid(StringArg(arguments, 0)));
            if (result.Success && string.IsNullOrEmpty(result.InfoMessage))
                result.InfoMessage = "Задача запущена.";
            return result;
        }

        public DataTable GetJobHistory(CommandArguments arguments)
        {
            // Rows are newest first by instance_id; run_date and run_time keep the integer form
            // msdb stores.
            return QueryTable("msdb",
                "select instance_id, step_id, step_name, run_status, run_date, run_time, run_duration, message from msdb.dbo.sysjobhistory where job_id = @p0 order by instance_id desc",
                new Guid(StringArg(arguments, 0)));
        }

        public InfoResult ClearJobHistory(CommandArguments arguments)
        {
            // Failures, such as an unknown job id, come back as Success false instead of an
            // exception.
            return ExecuteInfo("msdb", "exec msdb.dbo.sp_purge_jobhistory @job_id = @p0", new Guid(StringArg(arguments, 0)));
        }

        #endregion

        #region The complex's own operations

        /// <summary>
        /// Every method of this region throws the NotSupportedException from ProductOperation,
        /// named after itself, as soon as it is called. Their signatures and return types stay in
        /// place for callers.
        /// </summary>
        public string AddNewUser(CommandArguments arguments)
        {
            throw ProductOperation("AddNewUser");
        }

        public string AddUserSubgroupIntoGroup(CommandArguments arguments)
        {
            throw ProductOperation("AddUserSubgroupIntoGroup");
        }

        public object CheckReportServerAvaliability(CommandArguments arguments)
        {
            throw ProductOperation("CheckReportServerAvaliability");
        }

        public string ClearAuditGroups(CommandArguments arguments)
        {
            throw ProductOperation("ClearAuditGroups");
        }

        public object ConfigureMessagingServer(CommandArguments arguments)
        {
            throw ProductOperation("ConfigureMessagingServer");
        }

        public object ConnectMessagingServers(CommandArguments arguments)
        {
            throw ProductOperation("ConnectMessagingServers");
        }

        public DataTable CreateGroup(CommandArguments arguments)
        {
            throw ProductOperation("CreateGroup");
        }

        public object CreateMessagingServer(CommandArguments arguments)
        {
            throw ProductOperation("CreateMessagingServer");
        }

        public HtmlResult CreateNewUsers(CommandArguments arguments)
        {
            throw ProductOperation("CreateNewUsers");
        }

        public InfoResult CreateReportServer(CommandArguments arguments)
        {
            throw ProductOperation("CreateReportServer");
        }

        public DataTable CreateTestDataBase(CommandArguments arguments)
        {
            throw ProductOperation("CreateTestDataBase");
        }

        public DataTable DeleteConnection(CommandArguments arguments)
        {
            throw ProductOperation("DeleteConnection");
        }

        public DataTable DeleteFile(CommandArguments arguments)
        {
            throw ProductOperation("DeleteFile");
        }

        public object DeleteGroup(CommandArguments arguments)
        {
            throw ProductOperation("DeleteGroup");
        }

        public object DeletePrimaryStore(CommandArguments arguments)
        {
            throw ProductOperation("DeletePrimaryStore");
        }

        public InfoResult DeleteReportServer(CommandArguments arguments)
        {
            throw ProductOperation("DeleteReportServer");
        }

        public object DisconnectMessagingServers(CommandArguments arguments)
        {
            throw ProductOperation("DisconnectMessagingServers");
        }

        public object EditGroup(CommandArguments arguments)
        {
            throw ProductOperation("EditGroup");
        }

        public InfoResult EditReportServer(CommandArguments arguments)
        {
            throw ProductOperation("EditReportServer");
        }

        public string EditUser(CommandArguments arguments)
        {
            throw ProductOperation("EditUser");
        }

        public DataTable GetAllGroups(CommandArguments arguments)
        {
            throw ProductOperation("GetAllGroups");
        }

        public DataTable GetArmList(CommandArguments arguments)
        {
            throw ProductOperation("GetArmList");
        }

        public DataTable GetAuditGroups(CommandArguments arguments)
        {
            throw ProductOperation("GetAuditGroups");
        }

        public DataTable GetBaccountsList(CommandArguments arguments)
        {
            throw ProductOperation("GetBaccountsList");
        }

        public DataTable GetConnections(CommandArguments arguments)
        {
            throw ProductOperation("GetConnections");
        }

        public DataTable GetExecutorData(CommandArguments arguments)
        {
            throw ProductOperation("GetExecutorData");
        }

        public DataTable GetGroupList(CommandArguments arguments)
        {
            throw ProductOperation("GetGroupList");
        }

        public DataTable GetGroupUsers(CommandArguments arguments)
        {
            throw ProductOperation("GetGroupUsers");
        }

        public object GetProfileCheckBase(CommandArguments arguments)
        {
            throw ProductOperation("GetProfileCheckBase");
        }

        public DataTable GetReportData(CommandArguments arguments)
        {
            throw ProductOperation("GetReportData");
        }

        public DataTable GetReportServerData(CommandArguments arguments)
        {
            throw ProductOperation("GetReportServerData");
        }

        public DataTable GetTreeGroups(CommandArguments arguments)
        {
            throw ProductOperation("GetTreeGroups");
        }

        public DataTable GetUserCacheUpdateStat(CommandArguments arguments)
        {
            throw ProductOperation("GetUserCacheUpdateStat");
        }

        public DataTable GetUserComplexes(CommandArguments arguments)
        {
            throw ProductOperation("GetUserComplexes");
        }

        public Hashtable GetUserData(CommandArguments arguments)
        {
            throw ProductOperation("GetUserData");
        }

        public DataTable GetUserGroups(CommandArguments arguments)
        {
            throw ProductOperation("GetUserGroups");
        }

        public object GetUserProfileMask(CommandArguments arguments)
        {
            throw ProductOperation("GetUserProfileMask");
        }

        public DataTable GetUsersGroups(CommandArguments arguments)
        {
            throw ProductOperation("GetUsersGroups");
        }

        public DataTable GetUsersInGroup(CommandArguments arguments)
        {
            throw ProductOperation("GetUsersInGroup");
        }

        public HtmlResult ImportUserData(CommandArguments arguments)
        {
            throw ProductOperation("ImportUserData");
        }

        public object ManagePrimaryStore(CommandArguments arguments)
        {
            throw ProductOperation("ManagePrimaryStore");
        }

        public object ProfileAddToBase(CommandArguments arguments)
        {
            throw ProductOperation("ProfileAddToBase");
        }

        public object ProfileCheckMove(CommandArguments arguments)
        {
            throw ProductOperation("ProfileCheckMove");
        }

        public DataSet ProfileCopyFromAnotherUser(CommandArguments arguments)
        {
            throw ProductOperation("ProfileCopyFromAnotherUser");
        }

        public DataSet ProfileCopyFromBase(CommandArguments arguments)
        {
            throw ProductOperation("ProfileCopyFromBase");
        }

        public DataSet ProfileCopyToBase(CommandArguments arguments)
        {
            throw ProductOperation("ProfileCopyToBase");
        }

        public DataSet ProfileDelete(CommandArguments arguments)
        {
            throw ProductOperation("ProfileDelete");
        }

        public object ProfileDeleteAll(CommandArguments arguments)
        {
            throw ProductOperation("ProfileDeleteAll");
        }

        public object ProfileDeleteBase(CommandArguments arguments)
        {
            throw ProductOperation("ProfileDeleteBase");
        }

        public object ProfileGetBase(CommandArguments arguments)
        {
            throw ProductOperation("ProfileGetBase");
        }

        public DataSet ProfileGetUsersToCopyProfiles(CommandArguments arguments)
        {
            throw ProductOperation("ProfileGetUsersToCopyProfiles");
        }

        public string RemoveUserSubgroupFromGroup(CommandArguments arguments)
        {
            throw ProductOperation("RemoveUserSubgroupFromGroup");
        }

        /// <summary>
        /// Like the other operations of this region it never returns a value; the exception message
        /// carries the operation name.
        /// </summary>
        public string[] SearchMessagingServers(CommandArguments arguments)
        {
            throw ProductOperation("SearchMessagingServers");
        }

        public string SetAuditGroups(CommandArguments arguments)
        {
            throw ProductOperation("SetAuditGroups");
        }

        public string SetUserComplexes(CommandArguments arguments)
        {
            throw ProductOperation("SetUserComplexes");
        }

        public string SetUserExecutor(CommandArguments arguments)
        {
            throw ProductOperation("SetUserExecutor");
        }

        public object SetUserProfileMask(CommandArguments arguments)
        {
            throw ProductOperation("SetUserProfileMask");
        }

        public object UsingProfiles(CommandArguments arguments)
        {
            throw ProductOperation("UsingProfiles");
        }
        #endregion
    }
}
