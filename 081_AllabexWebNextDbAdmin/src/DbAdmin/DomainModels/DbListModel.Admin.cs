/*
 * Carries out the database tree's administration on a PostgreSQL server through the model's
 * DbAccess. Each call clones the data source's connection settings onto a chosen database. The
 * server's master database is used for server-wide statements such as create, drop and rename. The
 * node's own database is used for maintenance, migrations and exports. The application database
 * (MainDataSource, or else DataSource) holds the registry tables of message servers, their links,
 * mail profiles, mail state and primary-documents servers. GetDatabase finds the node's database
 * by walking up the tree, and SaveAsync turns database errors into a failing SaveResult, while the
 * other methods let them propagate.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Multithreading;
using Allabex.Core.Tree;
using Allabex.DbAdmin.DomainObjects;
using Allabex.DbClient;
using Allabex.WebNext.DbAdmin.Dto;

namespace Allabex.DbAdmin.DomainModels
{
    /// <summary>
    /// The operations of the database tree on a PostgreSQL server: database maintenance, backups and
    /// copies, the message servers and primary-documents servers the application database keeps
    /// (sql/dbadmin.sql), migrations, the common login and the software objects, and the menu of
    /// each node type.
    /// </summary>
    public partial class DbListModel
    {
        public ConnectionSettings ConnectionSettings => DataSource.ConnectionSettings;

        public DataSourceTypes DataSourceType => DataSource.DataSourceType;

        /// <summary>
        /// Resolved anew on each access from the data source type. No instance is kept.
        /// </summary>
        private DbAccess DbAccess => m_dbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);

        /// <summary>
        /// The settings are cloned so that setting DataBase never changes the model's own data
        /// source. Every per-database connection in this class is built here.
        /// </summary>
        private ConnectionSettings ConnectionTo(string dataBase)
        {
            var connection = (ConnectionSettings)DataSource.ConnectionSettings.Clone();
            connection.DataBase = dataBase;
            return connection;
        }

        /// <summary>
        /// The master database that DbAccess reports for this server type. Server-wide catalog
        /// queries and DDL run there.
        /// </summary>
        private ConnectionSettings MasterConnection => ConnectionTo(DbAccess.GetMasterDatabase());

        /// <summary>
        /// The application database the registries of message and primary-documents servers live in.
        /// </summary>
        private ConnectionSettings MainConnection => (MainDataSource ?? DataSource).ConnectionSettings;

        /// <summary>
        /// DDL cannot take parameters, so names go in as quoted identifiers. Embedded double quotes
        /// are doubled, e.g. my"db becomes "my""db". Quoting also keeps the name's case as it is.
        /// </summary>
        private static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        /// <summary>
        /// Closes this application's idle pooled connections to the database, which would otherwise keep
        /// it "accessed by other users" for a rename, copy or drop.
        /// </summary>
        private void ReleasePool(string dataBase) => Npgsql.NpgsqlConnection.ClearPool(new Npgsql.NpgsqlConnection(DbAccess.GetConnectionString(ConnectionTo(dataBase))));

        /// <summary>
        /// Gives null for a null node, or for a node whose data is not a SqlAdminNavigationItem.
        /// </summary>
        private static SqlAdminNavigationItem Item(INode<INavigationItem> node) => node?.Data as SqlAdminNavigationItem;

        /// <summary>
        /// Name of the database the node belongs to: its own or that of the nearest database node above it.
        /// </summary>
        public string GetDatabase(INode<INavigationItem> node)
        {
            // The walk stops at the first node without a SqlAdminNavigationItem, so it never
            // climbs past the SQL admin part of the tree.
            for (var current = node; current != null && Item(current) != null; current = current.Parent)
            {
                // DbName wins over Name, so a node whose displayed name differs still gives the
                // real database.
                if (Item(current).SqlAdminNodeType == SqlAdminNodeType.SqlServerDb)
                    return Item(current).DbName ?? Item(current).Name;
            }

            // With no database node above it, the node's own DbName is used, which may be null.
            return Item(node)?.DbName;
        }

        /// <summary>
        /// The model's data source opened on the node's database.
        /// </summary>
        public DataSource GetDataSource(INode<INavigationItem> node)
        {
            var dataBase = GetDatabase(node);
            // The name and the displayed name are both the database name.
            return new DataSource(ConnectionTo(dataBase)) { Name = dataBase, DisplayedName = dataBase };
        }

        private async Task<int> DatabaseOidAsync(string dbName, CancellationToken cancellationToken)
        {
            // Read from the master database, because pg_database lists every database of the
            // server.
            var oid = await DbAccess.ExecuteScalarAsync(MasterConnection, null, null, CommandType.Text,
                "select oid::int from pg_database where datname = @v_name", cancellationToken, DbAccess.CreateParameter("@v_name", dbName)).ConfigureAwait(false);
            return Convert.ToInt32(oid);
        }

        private Task ExecuteAsync(ConnectionSettings connection, string sql, CancellationToken cancellationToken, params DbParameter[] parameters)
        {
            return DbAccess.ExecuteNonQueryAsync(connection, null, CommandType.Text, sql, cancellationToken, parameters);
        }

        /// <summary>
        /// Runs a statement the server builds with format() from the values given as parameters
        /// (DDL takes no parameters of its own).
        /// </summary>
        private async Task ExecuteFormattedAsync(ConnectionSettings connection, string format, CancellationToken cancellationToken, params DbParameter[] parameters)
        {
            var sql = Convert.ToString(await DbAccess.ExecuteScalarAsync(connection, null, null, CommandType.Text,
                "select format(" + format + ")", cancellationToken, parameters).ConfigureAwait(false));
            await ExecuteAsync(connection, sql, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Only DbException is caught and turned into a failing result that carries the message and
        /// the exception. Other exceptions, cancellation among them, still propagate.
        /// </summary>
        private async Task<SaveResult> SaveAsync(Func<Task> action)
        {
            try
            {
                await action().ConfigureAwait(false);
                return new SaveResult();
            }
            catch (DbException ex)
            {
                return new SaveResult(true, ex.Message) { Exception = ex };
            }
        }

        /// <summary>
        /// Wraps one table for callers that expect a DataSet. Add throws if the table already
        /// belongs to another DataSet.
        /// </summary>
        private static DataSet ToDataSet(DataTable table)
        {
            var dataSet = new DataSet();
            dataSet.Tables.Add(table);
            return dataSet;
        }

        #region Tree and menus

        /// <summary>
        /// A database node gets the branch of its message servers, filled at once.
        /// </summary>
        public async Task UpdateDatabaseBranchAsync(INode<INavigationItem> node, CancellationToken cancellationToken = default)
        {
            // ToList takes a copy because Remove changes the collection being walked. The branch
            // is rebuilt from scratch on each call.
            foreach (var child in node.DirectChildren.Nodes.ToList())
                child.Remove();

            var dbName = GetDatabase(node);
            // The NodeId is the database name plus /messageservers, e.g. sales/messageservers.
            var branch = node.AddChild(new SqlAdminNavigationItem
            {
                Name = "Серверы сообщений",
                NodeId = dbName + "/messageservers",
                DbName = dbName,
                SqlAdminNodeType = SqlAdminNodeType.SqlServerBranchMessageServer
            });
            // Filled at once, so the new branch already shows its servers.
            await UpdateMailBranchAsync(branch, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The message servers the node's database is linked to, as children of the branch node.
        /// </summary>
        public async Task UpdateMailBranchAsync(INode<INavigationItem> node, CancellationToken cancellationToken = default)
        {
            // Cleared first, so a repeated refresh does not duplicate servers.
            foreach (var child in node.DirectChildren.Nodes.ToList())
                child.Remove();

            var dbName = GetDatabase(node);
            // Links store databases by oid, so the name is turned into an oid first.
            var oid = await DatabaseOidAsync(dbName, cancellationToken).ConfigureAwait(false);
            // Only the servers linked to this database are listed, sorted by name.
            var servers = await DbAccess.ExecuteDataTableAsync(MainConnection, null, CommandType.Text,
                "select s.name, s.db_name from dbo.message_servers s join dbo.message_server_links l on l.server_name = s.name where l.db_oid = @v_oid order by s.name",
                cancellationToken, DbAccess.CreateParameter("@v_oid", oid)).ConfigureAwait(false);
            foreach (DataRow row in servers.Rows)
            {
                // Example: server mq1 under database sales gets the NodeId
                // sales/messageservers/mq1. Its DbName is the server's own database, not sales.
                node.AddChild(new SqlAdminNavigationItem
                {
                    Name = Convert.ToString(row["name"]),
                    NodeId = dbName + "/messageservers/" + row["name"],
                    DbName = Convert.ToString(row["db_name"]),
                    SqlAdminNodeType = SqlAdminNodeType.SqlServerMessageServer
                });
            }
        }

        /// <summary>
        /// The menu of the node by its type: a database gets its maintenance, backup, copy, migration,
        /// message-server and primary-documents-server commands; the message-server branch gets
        /// creating/attaching a server and switching the mail server; a message server gets its
        /// settings, links and detaching. The code of an item names the operation it runs.
        /// </summary>
        public async Task<ITree<INavigationItem>> GetMenuAsync(INode<INavigationItem> node, CancellationToken cancellationToken = default)
        {
            var menu = NodeTree<INavigationItem>.Provider.NewTree();
            var item = Item(node);
            // A read-only or disabled node still gets the full menu, but the items that change
            // something are denied.
            var readOnly = item != null && (item.IsReadOnly || item.IsDisabled);

            void Add(INode<INavigationItem> parent, string name, string code, bool changes = true, bool? isChecked = null)
            {
                // With changes set to false, an item only reads or copies and stays allowed on a
                // read-only node. isChecked gives a toggle its current state.
                parent.AddChild(new NavigationItem { Name = name, Code = code, Mask = readOnly && changes ? AccessMask.DenyNode : AccessMask.None, Checked = isChecked });
            }

            // Any other node type, or a null node, gets an empty menu.
            switch (item?.SqlAdminNodeType)
            {
                case SqlAdminNodeType.SqlServerDb:
                    var root = menu.Root;
                    // The service and primary-documents groups are parent items added directly, so
                    // their own mask is never denied. Only their child commands follow the
                    // read-only rule.
                    var service = root.AddChild(new NavigationItem { Name = "Обслуживание", Code = "SERVICE" });
                    Add(service, "Обновить статистику", "UPDATE_STATISTIC");
                    Add(service, "Дефрагментация индексов", "INDEX_DEFRAGMENTATION");
                    Add(service, "Перестроить индексы", "REINDEX");
                    Add(service, "Сжать базу данных", "SHRINK");
                    Add(service, "Проверить базу данных", "CHECK_DATABASE", false);
                    Add(root, "Проверить миграции", "CHECK_MIGRATION", false);
                    Add(root, "Выполнить миграции", "RUN_MIGRATION");
                    Add(root, "Резервная копия", "BACKUP", false);
                    Add(root, "Копировать базу данных", "COPY_DATABASE", false);
                    Add(root, "Переименовать", "RENAME");
                    Add(root, "Удалить", "DELETE");
                    Add(root, "Свойства", "PROPERTIES", false);
                    Add(root, "Производительность", "PERFORMANCE", false);
                    Add(root, "Общий логин", "SET_COMMON_LOGIN");
                    Add(root, "Программные объекты", "SOFTWARE_OBJECTS", false);
                    var primary = root.AddChild(new NavigationItem { Name = "Сервер первичных документов", Code = "PRIMARY_DOCUMENTS_SERVER" });
                    Add(primary, "Создать", "CREATE_PRIMARY_DOCUMENTS_SERVER");
                    Add(primary, "Удалить", "DELETE_PRIMARY_DOCUMENTS_SERVER");
                    Add(primary, "Синхронизировать пользователей", "SYNC_USERS_PRIMARY_DOCUMENTS_SERVER");
                    break;
                case SqlAdminNodeType.SqlServerBranchMessageServer:
                    Add(menu.Root, "Создать сервер сообщений", "CREATE_MESSAGE_SERVER");
                    Add(menu.Root, "Подключить сервер сообщений", "ATTACH_MESSAGE_SERVER");
                    // The check mark comes from dbo.mail_server_state, which is read again each
                    // time this menu is built.
                    Add(menu.Root, "Почтовый сервер", "TURN_MAIL_SERVER", true, await IsMailServerOnAsync(cancellationToken).ConfigureAwait(false));
                    break;
                case SqlAdminNodeType.SqlServerMessageServer:
                    Add(menu.Root, "Настройки", "MESSAGE_SERVER_CONFIG");
                    Add(menu.Root, "Связи с базами данных", "MESSAGE_SERVER_LINKS");
                    Add(menu.Root, "Отключить", "DETACH_MESSAGE_SERVER");
                    Add(menu.Root, "Удалить профиль почты", "DELETE_MAIL_PROFILE");
                    break;
            }

            return menu;
        }

        #endregion

        #region Databases

        /// <summary>
        /// Fails with the number of other sessions connected to the database, if there are any.
        /// </summary>
        public async Task<SaveResult> CheckDbConnectionsExistsAsync(string dbName, DataSource dataSource, CancellationToken cancellationToken)
        {
            // pid <> pg_backend_pid() leaves out the session that runs this count.
            var count = Convert.ToInt32(await DbAccess.ExecuteScalarAsync(MasterConnection, null, null, CommandType.Text,
                "select count(*) from pg_stat_activity where datname = @v_name and pid <> pg_backend_pid()", cancellationToken,
                DbAccess.CreateParameter("@v_name", dbName)).ConfigureAwait(false));
            // Example: three other sessions give a failing result that names the database and the
            // count 3. Zero sessions give success.
            return count > 0 ? new SaveResult(true, $"К базе данных {dbName} подключено сеансов: {count}") : new SaveResult();
        }

        public Task<SaveResult> RenameDatabaseAsync(string dbName, string newDbName, CancellationToken cancellationToken)
        {
            // PostgreSQL refuses to rename a database that has open connections, idle pooled ones
            // included. So this process's pool for it is cleared first, outside SaveAsync, and an
            // error while clearing it propagates.
            ReleasePool(dbName);
            return SaveAsync(() => ExecuteAsync(MasterConnection, $"alter database {Quote(dbName)} rename to {Quote(newDbName)}", cancellationToken));
        }

        public Task<SaveResult> DeleteDatabaseAsync(string dbName, IProgress<ProgressInfo> progress, CancellationToken cancellationToken)
        {
            progress?.Report(new ProgressInfo("Удаление базы данных " + dbName));
            ReleasePool(dbName);
            // Progress is reported once, before the drop. A database error, such as other sessions
            // still being connected, becomes a failing result.
            return SaveAsync(() => ExecuteAsync(MasterConnection, $"drop database {Quote(dbName)}", cancellationToken));
        }

        public async Task<bool> UpdateStatisticDatabaseAsync(INode<INavigationItem> node, CancellationToken cancellationToken)
        {
            // Runs in the node's own database, because analyze and vacuum work only on the
            // database they are connected to. Errors propagate, and true is returned once the
            // statement has run.
            await ExecuteAsync(ConnectionTo(GetDatabase(node)), "analyze", cancellationToken).ConfigureAwait(false);
            return true;
        }

        /// <summary>
        /// PostgreSQL keeps no fragmentation to defragment; vacuum frees the dead rows of tables and indexes.
        /// </summary>
        public async Task<bool> IndexDefragmentationAsync(INode<INavigationItem> node, CancellationToken cancellationToken)
        {
            await ExecuteAsync(ConnectionTo(GetDatabase(node)), "vacuum", cancellationToken).ConfigureAwait(false);
            return true;
        }

        public async Task<bool> ReindexDatabaseAsync(INode<INavigationItem> node, CancellationToken cancellationToken)
        {
            var dbName = GetDatabase(node);
            // The connection and the statement use the same name, because reindex database works
            // on the database it is connected to.
            await ExecuteAsync(ConnectionTo(dbName), $"reindex database {Quote(dbName)}", cancellationToken).ConfigureAwait(false);
            return true;
        }

        public Task ShrinkDatabaseAsync(INode<INavigationItem> node, CancellationToken cancellationToken)
        {
            // vacuum full rewrites every table to give space back, and locks each table while it
            // works.
            return ExecuteAsync(ConnectionTo(GetDatabase(node)), "vacuum full", cancellationToken);
        }

        /// <summary>
        /// The database must take connections and be open for writing.
        /// </summary>
        public async Task<SaveResult> CheckDatabaseAsync(INode<INavigationItem> node, CancellationToken cancellationToken)
        {
            var dbName = GetDatabase(node);
            try
            {
                // If the database refuses the connection, the query fails and the catch reports
                // it. If default_transaction_read_only is on, the result fails with a read-only
                // message.
                var readOnly = Convert.ToString(await DbAccess.ExecuteScalarAsync(ConnectionTo(dbName), null, null, CommandType.Text,
                    "select current_setting('default_transaction_read_only')", cancellationToken).ConfigureAwait(false));
                return readOnly == "on" ? new SaveResult(true, "База данных " + dbName + " открыта только для чтения") : new SaveResult();
            }
            catch (DbException ex)
            {
                return new SaveResult(true, ex.Message) { Exception = ex };
            }
        }

        public async Task<DataSet> ReadPerformanceInformationAsync(DataSource dataSource, CancellationToken cancellationToken)
        {
            var table = await DbAccess.ExecuteDataTableAsync(dataSource.ConnectionSettings, null, CommandType.Text,
                "select datname, numbackends, xact_commit, xact_rollback, blks_read, blks_hit, tup_returned, tup_fetched, tup_inserted, tup_updated, tup_deleted, deadlocks " +
                "from pg_stat_database where datname = current_database()", cancellationToken).ConfigureAwait(false);
            // The name lets the client find the table in the DataSet.
            table.TableName = "performance";
            return ToDataSet(table);
        }

        /// <summary>
        /// Owner, encoding, collation and size of the database, one "name: value" line each.
        /// </summary>
        public async Task<string> ReadDatabasePropertyAsync(DataSource dataSource, CancellationToken cancellationToken)
        {
            // The column aliases become the labels of the lines. pg_size_pretty gives the size as
            // text, such as 12 MB.
            var table = await DbAccess.ExecuteDataTableAsync(dataSource.ConnectionSettings, null, CommandType.Text,
                "select d.datname as \"Имя\", pg_get_userbyid(d.datdba) as \"Владелец\", pg_encoding_to_char(d.encoding) as \"Кодировка\", " +
                "d.datcollate as \"Сортировка\", pg_size_pretty(pg_database_size(d.oid)) as \"Размер\" from pg_database d where d.datname = current_database()",
                cancellationToken).ConfigureAwait(false);
            // The query gives at most one row, for the current database, so the text has one line
            // per column.
            var text = new StringBuilder();
            foreach (DataRow row in table.Rows)
                foreach (DataColumn column in table.Columns)
                    text.AppendLine(column.ColumnName + ": " + row[column]);
            return text.ToString();
        }

        /// <summary>
        /// Trace on: the server logs every statement; off: none.
        /// </summary>
        public async Task SetTraceStatusAsync(bool enableTrace, CancellationToken cancellationToken)
        {
            // alter system stores the setting in the server's auto configuration, and
            // pg_reload_conf makes the server apply it, so the order matters. Both statements need
            // superuser rights.
            await ExecuteAsync(MasterConnection, "alter system set log_statement = " + (enableTrace ? "'all'" : "'none'"), cancellationToken).ConfigureAwait(false);
            await ExecuteAsync(MasterConnection, "select pg_reload_conf()", cancellationToken).ConfigureAwait(false);
        }

        #endregion

        #region Backups and copies

        /// <summary>
        /// The dumps are written by pg_dump where the web server runs; the default folder is its temp folder.
        /// </summary>
        public Task<string> DefaultBackupPathAsync(CancellationToken cancellationToken)
        {
            // The folder is created on each call, so the returned path always exists.
            var path = Path.Combine(Allabex.WebNext.Core.PathProvider.TempPath, "SqlAdmin", "Backup");
            Directory.CreateDirectory(path);
            return Task.FromResult(path);
        }

        private async Task<long> DatabaseSizeAsync(string dbName, CancellationToken cancellationToken)
        {
            // The size in bytes of the whole database, as pg_database_size counts it.
            return Convert.ToInt64(await DbAccess.ExecuteScalarAsync(MasterConnection, null, null, CommandType.Text,
                "select pg_database_size(@v_name)", cancellationToken, DbAccess.CreateParameter("@v_name", dbName)).ConfigureAwait(false));
        }

        private static long FreeSpace(string path)
        {
            // Gives the free space of the drive that holds the file's folder. The folder is
            // created first so that DriveInfo gets an existing path.
            var folder = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(folder);
            return new DriveInfo(folder).AvailableFreeSpace;
        }

        /// <summary>
        /// Fails when the backup's folder (and the web server's one, when it is kept there too) has
        /// less free space than the database takes.
        /// </summary>
        public async Task<SaveResult> CheckBackupSpaceAsync(string dbName, string fullPath, string fullPathLocale, bool saveOnServer, CancellationToken cancellationToken)
        {
            // Example: a 2 GiB database needs 2147483648 free bytes in the backup folder, and in
            // the local folder too when saveOnServer is set. The message shows 2048 MB, from
            // integer division by 1048576.
            var size = await DatabaseSizeAsync(dbName, cancellationToken).ConfigureAwait(false);
            if (FreeSpace(fullPath) < size || saveOnServer && FreeSpace(fullPathLocale) < size)
                return new SaveResult(true, $"Недостаточно места для резервной копии базы данных {dbName} ({size / 1048576} МБ)");
            return new SaveResult();
        }

        /// <summary>
        /// Dumps the database with pg_dump into the file: custom format (compressed) or plain SQL.
        /// Every dump stands apart from the server's own backups, so copyOnly changes nothing here.
        /// </summary>
        public async Task<SaveResult> BackupDatabaseAsync(string dbName, string fullPath, bool compression, bool copyOnly, CancellationToken cancellationToken)
        {
            // Creates the target folder before the dump is written.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fullPath)));
            var connection = ConnectionTo(dbName);
            var server = connection.Server ?? "127.0.0.1";
            // Server may be host or host:port, split at the first colon. Without a port, 5432, the
            // PostgreSQL default, is used. Example: db1:5433 gives host db1 and port 5433.
            var port = server.Contains(':') ? server.Substring(server.IndexOf(':') + 1) : "5432";
            var host = server.Contains(':') ? server.Substring(0, server.IndexOf(':')) : server;
            // Standard error is redirected to carry pg_dump's messages. The dump itself goes to
            // --file, so standard output is not read.
            var start = new ProcessStartInfo("pg_dump") { RedirectStandardError = true, UseShellExecute = false };
            // ArgumentList passes each argument on its own, so spaces in the path or the name need
            // no quoting.
            foreach (var argument in new[] { "--host", host, "--port", port, "--username", connection.UserName ?? "postgres",
                         "--format", compression ? "custom" : "plain", "--file", fullPath, dbName })
                start.ArgumentList.Add(argument);
            // The password goes in PGPASSWORD, the environment variable that libpq reads.
            start.Environment["PGPASSWORD"] = connection.Password ?? "";
            using var process = Process.Start(start);
            // Standard error is read to the end before waiting for the exit, so a full pipe cannot
            // stall pg_dump.
            var error = await process.StandardError.ReadToEndAsync(cancellationToken).ConfigureAwait(false);
            await process.WaitForExitAsync(cancellationToken).ConfigureAwait(false);
            // On success, the result's message is the dump path. Otherwise it is pg_dump's error
            // output.
            return process.ExitCode == 0 ? new SaveResult(false, fullPath) : new SaveResult(true, error);
        }

        public Task<SaveResult> CopyBackupLocalAsync(string backupPath, string serverPath, CancellationToken cancellationToken)
        {
            try
            {
                // Overwrites an existing file. Only IOException becomes a failing result; others,
                // such as UnauthorizedAccessException, propagate.
                File.Copy(backupPath, serverPath, true);
                return Task.FromResult(new SaveResult(false, serverPath));
            }
            catch (IOException ex)
            {
                return Task.FromResult(new SaveResult(true, ex.Message));
            }
        }

        /// <summary>
        /// Folder of the database's files ("fd"): its tablespace's location, else base/&lt;oid&gt; of the data folder.
        /// </summary>
        public async Task<DataSet> CheckSourceDatabaseAsync(INode<INavigationItem> node, CancellationToken cancellationToken)
        {
            // pg_tablespace_location is empty for the default tablespaces, so nullif lets coalesce
            // fall back to base/ and the oid, e.g. base/16384.
            var table = await DbAccess.ExecuteDataTableAsync(MasterConnection, null, CommandType.Text,
                "select coalesce(nullif(pg_tablespace_location(d.dattablespace), ''), 'base/' || d.oid) as fd from pg_database d where d.datname = @v_name",
                cancellationToken, DbAccess.CreateParameter("@v_name", GetDatabase(node))).ConfigureAwait(false);
            // Gives null when no database has this name.
            return table.Rows.Count == 0 ? null : ToDataSet(table);
        }

        /// <summary>
        /// The database's files as the copy dialog lists them: name, folder, size and number.
        /// </summary>
        public async Task<DataSet> GetDbFilesInfoAsync(INode<INavigationItem> node, CancellationToken cancellationToken)
        {
            // One row, numbered 1, because the database is listed as a whole and not file by file.
            // The size is in bytes.
            var table = await DbAccess.ExecuteDataTableAsync(MasterConnection, null, CommandType.Text,
                "select d.datname as \"база данных\", coalesce(nullif(pg_tablespace_location(d.dattablespace), ''), 'base/' || d.oid) as \"путь до файлов данных\", " +
                "pg_database_size(d.oid) as \"размер\", 1 as n from pg_database d where d.datname = @v_name",
                cancellationToken, DbAccess.CreateParameter("@v_name", GetDatabase(node))).ConfigureAwait(false);
            return ToDataSet(table);
        }

        /// <summary>
        /// On PostgreSQL a copy's files are its database: the first name of the list a database
        /// already has (flag and name), no table when none has.
        /// </summary>
        public async Task<DataSet> CheckFilesExistsAsync(CopyDbFilesDto files, CancellationToken cancellationToken)
        {
            // Names are checked in the dictionary's order, and the first one that exists ends the
            // search. exists_flag is true in every row returned.
            foreach (var name in files.Keys)
            {
                var table = await DbAccess.ExecuteDataTableAsync(MasterConnection, null, CommandType.Text,
                    "select true as exists_flag, datname from pg_database where datname = @v_name", cancellationToken,
                    DbAccess.CreateParameter("@v_name", name)).ConfigureAwait(false);
                if (table.Rows.Count > 0)
                    return ToDataSet(table);
            }

            // Gives an empty DataSet, with no table, when none of the names exists.
            return new DataSet();
        }

        /// <summary>
        /// Fails when the folder of the copy has less free space than its files take.
        /// </summary>
        public Task<SaveResult> CheckCopyDatabaseSpaceAsync(INode<INavigationItem> node, CopyDbFilesDto files, string backupPath, CancellationToken cancellationToken)
        {
            // The needed space is the sum of the dictionary's values. FreeSpace takes the folder
            // of the path it is given, so for backupPath /data/bk it checks and creates /data/bk
            // itself, and "copy" only stands as a file name.
            var size = files.Values.Sum();
            var free = FreeSpace(Path.Combine(backupPath, "copy"));
            return Task.FromResult(free < size
                ? new SaveResult(true, $"Недостаточно места для копии базы данных {GetDatabase(node)} ({size / 1048576} МБ)")
                : new SaveResult());
        }

        /// <summary>
        /// A new database dbName made from the node's database as its template (no other session
        /// may be connected to it). The files and the temporary backup of a copy through a backup do
        /// not arise here.
        /// </summary>
        public async Task<SaveResult> CopyDataBaseAsync(INode<INavigationItem> node, string dbName, bool deleteTempFile, Dictionary<string, string> files, string fileBackupPath,
            IProgress<ProgressInfo> progress, CancellationToken cancellationToken)
        {
            var source = GetDatabase(node);
            progress?.Report(new ProgressInfo($"Копирование базы данных {source} в {dbName}") { Percent = 0 });
            // create database with a template needs the source to have no connections, so this
            // process's pooled ones are cleared first. Other sessions still make the statement
            // fail, and SaveAsync reports that.
            ReleasePool(source);
            var result = await SaveAsync(() => ExecuteAsync(MasterConnection, $"create database {Quote(dbName)} template {Quote(source)}", cancellationToken)).ConfigureAwait(false);
            // The 100 percent report is sent whether the copy worked or not. The result tells
            // which.
            progress?.Report(new ProgressInfo("Копирование завершено") { Percent = 100 });
            return result;
        }

        #endregion

        #region Message servers and mail

        /// <summary>
        /// Deletes the mail profile named after the message server node.
        /// </summary>
        public async Task<bool> DeleteMailProfileAsync(INode<INavigationItem> node, CancellationToken cancellationToken)
        {
            // The profile is matched by the node's Name. The method returns true when at least one
            // row was deleted.
            var count = await DbAccess.ExecuteNonQueryAsync(MainConnection, null, CommandType.Text,
                "delete from dbo.mail_profiles where profile_name = @v_name", cancellationToken, DbAccess.CreateParameter("@v_name", Item(node).Name)).ConfigureAwait(false);
            return count > 0;
        }

        /// <summary>
        /// Makes the message server's database, registers the server with its settings and links the
        /// node's database to it.
        /// </summary>
        public async Task<bool> CreateMessageServerAsync(INode<INavigationItem> node, string dbName, string dbDir, int queryInterval, int lifetime, CancellationToken cancellationToken)
        {
            // Each step is a statement of its own, in this order: create the database, register
            // the server, then link it. An error in a later step leaves the earlier steps in
            // place.
            await ExecuteAsync(MasterConnection, $"create database {Quote(dbName)}", cancellationToken).ConfigureAwait(false);
            // The server's name and the name of its database are the same value.
            await ExecuteAsync(MainConnection, "insert into dbo.message_servers (name, db_name, db_dir, query_interval, lifetime) values (@v_name, @v_name, @v_dir, @v_interval, @v_lifetime)",
                cancellationToken, DbAccess.CreateParameter("@v_name", dbName), DbAccess.CreateParameter("@v_dir", dbDir),
                DbAccess.CreateParameter("@v_interval", queryInterval), DbAccess.CreateParameter("@v_lifetime", lifetime)).ConfigureAwait(false);
            var oid = await DatabaseOidAsync(GetDatabase(node), cancellationToken).ConfigureAwait(false);
            // Links only the node's own database. The result is AttachMessageServerAsync's, which
            // is true whenever it finishes.
            return await AttachMessageServerAsync(node, dbName, new List<int> { oid }, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Takes the message server off the registry with all its links; its database stays on the server.
        /// </summary>
        public async Task<bool> DetachMessageServerAsync(INode<INavigationItem> node, CancellationToken cancellationToken)
        {
            // True when a server with the node's name was registered and has been removed.
            var count = await DbAccess.ExecuteNonQueryAsync(MainConnection, null, CommandType.Text,
                "delete from dbo.message_servers where name = @v_name", cancellationToken,
                DbAccess.CreateParameter("@v_name", Item(node).Name)).ConfigureAwait(false);
            return count > 0;
        }

        /// <summary>
        /// Links the databases (by oid) to the message server.
        /// </summary>
        public async Task<bool> AttachMessageServerAsync(INode<INavigationItem> node, string messageServerName, List<int> dbIds, CancellationToken cancellationToken)
        {
            foreach (var dbId in dbIds)
            {
                // on conflict do nothing makes linking an already linked database a no-op, so the
                // list may repeat existing links. Each link is inserted with a statement of its
                // own.
                await ExecuteAsync(MainConnection, "insert into dbo.message_server_links (server_name, db_oid) values (@v_name, @v_oid) on conflict do nothing",
                    cancellationToken, DbAccess.CreateParameter("@v_name", messageServerName), DbAccess.CreateParameter("@v_oid", dbId)).ConfigureAwait(false);
            }

            // True for any list, an empty one included. Database errors propagate instead.
            return true;
        }

        public async Task<List<string>> SearchMessageServersAsync(INode<INavigationItem> node, CancellationToken cancellationToken)
        {
            var table = await DbAccess.ExecuteDataTableAsync(MainConnection, null, CommandType.Text,
                "select name from dbo.message_servers order by name", cancellationToken).ConfigureAwait(false);
            // The first column of each row as text, in name order.
            return table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[0])).ToList();
        }

        /// <summary>
        /// The databases of the server with their oid and whether each is linked to the message server.
        /// </summary>
        public async Task<DataSet> GetMessageServerDatabasesAsync(INode<INavigationItem> node, string messageServerName, CancellationToken cancellationToken)
        {
            // Template databases and databases that refuse connections are left out.
            var databases = await DbAccess.ExecuteDataTableAsync(MasterConnection, null, CommandType.Text,
                "select oid::int as id, datname as name from pg_database where not datistemplate and datallowconn order by datname", cancellationToken).ConfigureAwait(false);
            var links = await DbAccess.ExecuteDataTableAsync(MainConnection, null, CommandType.Text,
                "select db_oid from dbo.message_server_links where server_name = @v_name", cancellationToken,
                DbAccess.CreateParameter("@v_name", messageServerName)).ConfigureAwait(false);
            // Example: links to oids 16384 and 16390 mark those two rows linked = true and every
            // other row false.
            var linked = links.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToHashSet();
            databases.Columns.Add("linked", typeof(bool));
            foreach (DataRow row in databases.Rows)
                row["linked"] = linked.Contains(Convert.ToInt32(row["id"]));
            return ToDataSet(databases);
        }

        public async Task<MessageServerConfigResult> LoadMessageServerConfigAsync(INode<INavigationItem> node, CancellationToken cancellationToken)
        {
            var table = await DbAccess.ExecuteDataTableAsync(MainConnection, null, CommandType.Text,
                "select name, db_name, db_dir, query_interval, lifetime from dbo.message_servers where name = @v_name", cancellationToken,
                DbAccess.CreateParameter("@v_name", Item(node).Name)).ConfigureAwait(false);
            // Gives null when no server is registered under the node's name.
            if (table.Rows.Count == 0)
                return null;
            var row = table.Rows[0];
            // db_dir may be null, and "as string" turns DBNull into null. The two numbers go
            // through Convert.ToInt32 and must hold values.
            return new MessageServerConfigResult
            {
                Name = Convert.ToString(row["name"]),
                DbName = Convert.ToString(row["db_name"]),
                DbDir = row["db_dir"] as string,
                QueryInterval = Convert.ToInt32(row["query_interval"]),
                Lifetime = Convert.ToInt32(row["lifetime"])
            };
        }

        public async Task<bool> UpdateMessageServerConfigAsync(INode<INavigationItem> node, int queryInterval, int lifetime, CancellationToken cancellationToken)
        {
            var count = await DbAccess.ExecuteNonQueryAsync(MainConnection, null, CommandType.Text,
                "update dbo.message_servers set query_interval = @v_interval, lifetime = @v_lifetime where name = @v_name", cancellationToken,
                DbAccess.CreateParameter("@v_interval", queryInterval), DbAccess.CreateParameter("@v_lifetime", lifetime),
                DbAccess.CreateParameter("@v_name", Item(node).Name)).ConfigureAwait(false);
            // False when no server has the node's name.
            return count > 0;
        }

        /// <summary>
        /// The message server node's links become exactly the databases given (by oid).
        /// </summary>
        public async Task<bool> UpdateLinksMessageServerAsync(INode<INavigationItem> node, string dataBase, List<int> dbOIds, CancellationToken cancellationToken)
        {
            // Replaces all the server's links: it deletes them, then adds the given ones. An empty
            // list leaves the server with no links.
            var name = Item(node).Name;
            await ExecuteAsync(MainConnection, "delete from dbo.message_server_links where server_name = @v_name", cancellationToken,
                DbAccess.CreateParameter("@v_name", name)).ConfigureAwait(false);
            return await AttachMessageServerAsync(node, name, dbOIds, cancellationToken).ConfigureAwait(false);
        }

        private async Task<bool> IsMailServerOnAsync(CancellationToken cancellationToken)
        {
            // With no row in dbo.mail_server_state, the inner select gives null and coalesce turns
            // it into false.
            return Convert.ToBoolean(await DbAccess.ExecuteScalarAsync(MainConnection, null, null, CommandType.Text,
                "select coalesce((select is_on from dbo.mail_server_state), false)", cancellationToken).ConfigureAwait(false));
        }

        public Task TurnSwitchMailServerAsync(bool mode, CancellationToken cancellationToken)
        {
            // Updates every row of the state table. If the table has no row, nothing changes and
            // the state still reads as off.
            return ExecuteAsync(MainConnection, "update dbo.mail_server_state set is_on = @v_mode", cancellationToken, DbAccess.CreateParameter("@v_mode", mode));
        }

        #endregion

        #region Primary-documents servers

        /// <summary>
        /// A non-empty server_name marks a remote server, whose host and login replace the model's.
        /// Otherwise the database is on this server and is reached with the model's login.
        /// </summary>
        private ConnectionSettings PrimaryDocumentsConnection(DataRow row)
        {
            var connection = ConnectionTo(Convert.ToString(row["db_name"]));
            if (!string.IsNullOrEmpty(row["server_name"] as string))
            {
                connection.Server = Convert.ToString(row["server_name"]);
                connection.UserName = row["remote_username"] as string;
                connection.Password = row["remote_password"] as string;
            }

            return connection;
        }

        private async Task<DataRow> PrimaryDocumentsServerAsync(string dbName, CancellationToken cancellationToken)
        {
            var table = await DbAccess.ExecuteDataTableAsync(MainConnection, null, CommandType.Text,
                "select db_name, server_name, remote_username, remote_password, path from dbo.primary_documents_servers where app_db_name = @v_db",
                cancellationToken, DbAccess.CreateParameter("@v_db", dbName)).ConfigureAwait(false);
            // The first registered server of the application database, or null when there is none.
            return table.Rows.Count == 0 ? null : table.Rows[0];
        }

        /// <summary>
        /// Mode 0: a new database of primary documents on this server; otherwise an existing one on
        /// serverName, reached with the remote login. The server is registered for the node's
        /// database, and its database gets the users table the users are synchronised into.
        /// </summary>
        public async Task<bool> CreatePrimaryDocumentsServerAsync(INode<INavigationItem> node, int mode, string serverName, string primaryDocumentServerName,
            string remoteUsername, string remotePassword, string primaryDocumentServerPath, CancellationToken cancellationToken)
        {
            // Mode 0 clears the remote fields, so the registry row marks the server as local.
            // DeletePrimaryDocumentsServerAsync uses this mark to decide whether to drop its
            // database.
            if (mode == 0)
            {
                serverName = null;
                remoteUsername = remotePassword = null;
                await ExecuteAsync(MasterConnection, $"create database {Quote(primaryDocumentServerName)}", cancellationToken).ConfigureAwait(false);
            }

            await ExecuteAsync(MainConnection, "insert into dbo.primary_documents_servers (app_db_name, db_name, server_name, remote_username, remote_password, path) " +
                "values (@v_db, @v_name, @v_server, @v_user, @v_password, @v_path)", cancellationToken,
                DbAccess.CreateParameter("@v_db", GetDatabase(node)), DbAccess.CreateParameter("@v_name", primaryDocumentServerName),
                DbAccess.CreateParameter("@v_server", serverName), DbAccess.CreateParameter("@v_user", remoteUsername),
                DbAccess.CreateParameter("@v_password", remotePassword), DbAccess.CreateParameter("@v_path", primaryDocumentServerPath)).ConfigureAwait(false);
            // The row is read back so that the connection is built from the registry, just as the
            // later delete and sync calls build it.
            var row = await PrimaryDocumentsServerAsync(GetDatabase(node), cancellationToken).ConfigureAwait(false);
            // "if not exists" lets this step run again safely on a database that already has the
            // schema or the table.
            await ExecuteAsync(PrimaryDocumentsConnection(row), "create schema if not exists dbo; " +
                "create table if not exists dbo.users (link integer primary key, name varchar(250) not null, disabled boolean not null default false)", cancellationToken).ConfigureAwait(false);
            return true;
        }

        /// <summary>
        /// Unregisters the node database's primary-documents server; a database made on this server is dropped.
        /// </summary>
        public async Task<bool> DeletePrimaryDocumentsServerAsync(INode<INavigationItem> node, CancellationToken cancellationToken)
        {
            var row = await PrimaryDocumentsServerAsync(GetDatabase(node), cancellationToken).ConfigureAwait(false);
            // When no server is registered, nothing is changed and the method returns false.
            if (row == null)
                return false;
            await ExecuteAsync(MainConnection, "delete from dbo.primary_documents_servers where app_db_name = @v_db", cancellationToken,
                DbAccess.CreateParameter("@v_db", GetDatabase(node))).ConfigureAwait(false);
            // Only a local server, with no server_name, has its database dropped, after this
            // process's pool for it is cleared. A remote server is only unregistered.
            if (string.IsNullOrEmpty(row["server_name"] as string))
            {
                ReleasePool(Convert.ToString(row["db_name"]));
                await ExecuteAsync(MasterConnection, $"drop database {Quote(Convert.ToString(row["db_name"]))}", cancellationToken).ConfigureAwait(false);
            }
            return true;
        }

        /// <summary>
        /// Copies the users (not groups) of the node's database into the primary-documents server's database.
        /// </summary>
        public async Task<bool> SyncUsersPrimaryDocumentsServerAsync(INode<INavigationItem> node, CancellationToken cancellationToken)
        {
            var dbName = GetDatabase(node);
            var row = await PrimaryDocumentsServerAsync(dbName, cancellationToken).ConfigureAwait(false);
            if (row == null)
                return false;
            // Groups are skipped through is_group. The users are read from the node's own
            // database.
            var users = await DbAccess.ExecuteDataTableAsync(ConnectionTo(dbName), null, CommandType.Text,
                "select link, name, disabled from dbo.users where not is_group", cancellationToken).ConfigureAwait(false);
            var target = PrimaryDocumentsConnection(row);
            foreach (DataRow user in users.Rows)
            {
                // Upsert on link: new users are added, and known ones get their name and disabled
                // flag updated. Users that are gone from the source stay in the target.
                await ExecuteAsync(target, "insert into dbo.users (link, name, disabled) values (@v_link, @v_name, @v_disabled) " +
                    "on conflict (link) do update set name = excluded.name, disabled = excluded.disabled", cancellationToken,
                    DbAccess.CreateParameter("@v_link", user["link"]), DbAccess.CreateParameter("@v_name", user["name"]),
                    DbAccess.CreateParameter("@v_disabled", user["disabled"])).ConfigureAwait(false);
            }

            return true;
        }

        #endregion

        #region Migrations, common login, software objects

        /// <summary>
        /// The migrations of the node's database (dbo.migrations) with their state, as an HTML list;
        /// empty when the database has none.
        /// </summary>
        public async Task<HtmlResult> CheckMigrationAsync(INode<INavigationItem> node, CancellationToken cancellationToken)
        {
            // A null applied_at means the migration has not run yet.
            var migrations = await DbAccess.ExecuteDataTableAsync(ConnectionTo(GetDatabase(node)), null, CommandType.Text,
                "select id, applied_at from dbo.migrations order by id", cancellationToken).ConfigureAwait(false);
            if (migrations.Rows.Count == 0)
                return new HtmlResult();
            var html = new StringBuilder("<ul>");
            // Ids are HTML-encoded. applied_at is written in its string form.
            foreach (DataRow row in migrations.Rows)
                html.Append("<li>").Append(System.Net.WebUtility.HtmlEncode(Convert.ToString(row["id"])))
                    .Append(row["applied_at"] == DBNull.Value ? " — не выполнена" : " — выполнена " + row["applied_at"]).Append("</li>");
            return new HtmlResult(html.Append("</ul>").ToString());
        }

        /// <summary>
        /// Runs the pending migrations in order, each marked applied when its script went through, up
        /// to the first that fails; the protocol of what ran is the HTML, empty when none was pending.
        /// </summary>
        public async Task<HtmlResult> RunMigrationAsync(INode<INavigationItem> node, CancellationToken cancellationToken)
        {
            var connection = ConnectionTo(GetDatabase(node));
            // Pending migrations are taken in id order. Each script runs before its applied_at is
            // set, so a failing script stays pending, while the ones before it stay applied.
            var pending = await DbAccess.ExecuteDataTableAsync(connection, null, CommandType.Text,
                "select id, script from dbo.migrations where applied_at is null order by id", cancellationToken).ConfigureAwait(false);
            var html = new StringBuilder();
            foreach (DataRow row in pending.Rows)
            {
                var id = System.Net.WebUtility.HtmlEncode(Convert.ToString(row["id"]));
                try
                {
                    // The script text runs as one command, with no parameters.
                    await ExecuteAsync(connection, Convert.ToString(row["script"]), cancellationToken).ConfigureAwait(false);
                }
                catch (DbException ex)
                {
                    // The error goes into the protocol instead of being thrown. break stops the
                    // run, so no later migration runs ahead of the one that failed.
                    html.Append($"<p>Ошибка миграции {id}: {System.Net.WebUtility.HtmlEncode(ex.Message)}</p>");
                    break;
                }

                await ExecuteAsync(connection, "update dbo.migrations set applied_at = now() where id = @v_id", cancellationToken,
                    DbAccess.CreateParameter("@v_id", row["id"])).ConfigureAwait(false);
                html.Append($"<p>Миграция {id} выполнена</p>");
            }

            return new HtmlResult(html.ToString());
        }

        /// <summary>
        /// The common login the node's database is reached with: a server login with the password,
        /// allowed to connect to the database.
        /// </summary>
        public Task<SaveResult> SetCommonLoginAsync(INode<INavigationItem> node, string login, string password, CancellationToken cancellationToken)
        {
            var dbName = GetDatabase(node);
            // Runs inside SaveAsync, so a database error, such as missing rights, becomes a
            // failing result.
            return SaveAsync(async () =>
            {
                // An existing role gets its login and password changed, and a missing one is
                // created with them.
                var exists = Convert.ToBoolean(await DbAccess.ExecuteScalarAsync(MasterConnection, null, null, CommandType.Text,
                    "select exists(select from pg_roles where rolname = @v_login)", cancellationToken, DbAccess.CreateParameter("@v_login", login)).ConfigureAwait(false));
                await ExecuteFormattedAsync(MasterConnection, exists ? "'alter role %I login password %L', @v_login, @v_password" : "'create role %I login password %L', @v_login, @v_password",
                    cancellationToken, DbAccess.CreateParameter("@v_login", login), DbAccess.CreateParameter("@v_password", password)).ConfigureAwait(false);
                // grant connect lets the role connect to this database. No rights inside the
                // database are given here.
                await ExecuteFormattedAsync(MasterConnection, "'grant connect on database %I to %I', @v_db, @v_login", cancellationToken,
                    DbAccess.CreateParameter("@v_db", dbName), DbAccess.CreateParameter("@v_login", login)).ConfigureAwait(false);
            });
        }

        /// <summary>
        /// The software objects of the database (functions, procedures and views of its own schemas)
        /// with their kind and source, as the Data of the result; null Data when it has none.
        /// </summary>
        public async Task<HtmlResult> DownloadSoftwareObjectsAsync(string dbName, CancellationToken cancellationToken)
        {
            // Functions and procedures get their oid appended, e.g. calc_16501, so overloads do
            // not share a name. Views are rebuilt as create or replace view statements. System
            // schemas are left out.
            var table = await DbAccess.ExecuteDataTableAsync(ConnectionTo(dbName), null, CommandType.Text,
                "select n.nspname as schema_name, p.proname || '_' || p.oid as object_name, case p.prokind when 'p' then 'procedures' else 'functions' end as kind, " +
                "pg_get_functiondef(p.oid) as definition from pg_proc p join pg_namespace n on n.oid = p.pronamespace " +
                "where n.nspname not in ('pg_catalog', 'information_schema') and n.nspname not like 'pg\\_%' and p.prokind in ('f', 'p') " +
                "union all select schemaname, viewname, 'views', 'create or replace view ' || quote_ident(schemaname) || '.' || quote_ident(viewname) || ' as' || chr(10) || definition " +
                "from pg_views where schemaname not in ('pg_catalog', 'information_schema')", cancellationToken).ConfigureAwait(false);
            return new HtmlResult { Data = table.Rows.Count == 0 ? null : table };
        }

        /// <summary>
        /// Writes each object to &lt;folder&gt;/&lt;db&gt;/&lt;kind&gt;/&lt;schema&gt;.&lt;name&gt;.sql, the folder of the database made anew.
        /// </summary>
        public async Task WriteToFileSoftwareObjectsAsync(string dbName, object data, string folder, CancellationToken cancellationToken)
        {
            // The whole database folder is deleted first, so objects dropped since the last export
            // do not remain.
            var root = Path.Combine(folder, dbName);
            if (Directory.Exists(root))
                Directory.Delete(root, true);
            // data is expected to be the table that DownloadSoftwareObjectsAsync puts in Data. The
            // cast throws for any other type.
            foreach (DataRow row in ((DataTable)data).Rows)
            {
                var kindFolder = Path.Combine(root, Convert.ToString(row["kind"]));
                Directory.CreateDirectory(kindFolder);
                // Characters that are invalid in file names are dropped. For example, schema
                // public and name calc_16501 give public.calc_16501.sql.
                var fileName = string.Concat((row["schema_name"] + "." + row["object_name"]).Split(Path.GetInvalidFileNameChars())) + ".sql";
                await File.WriteAllTextAsync(Path.Combine(kindFolder, fileName), Convert.ToString(row["definition"]), cancellationToken).ConfigureAwait(false);
            }
        }

        #endregion
    }
}
