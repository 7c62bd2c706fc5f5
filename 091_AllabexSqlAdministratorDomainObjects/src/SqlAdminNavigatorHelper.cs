/*
 * Answers the navigator's requests by querying the SQL Server catalog through Query, which opens a
 * new connection per call and optionally switches the initial catalog. GetTree builds the top node
 * for either server type, GetSqlBases the database nodes with their fixed folder children,
 * GetDBNodes the object categories of one database, and GetDbProperties a property table for one
 * database. The user, role and job lists come back as raw DataTables, and two setters change
 * database options through dynamic ALTER DATABASE statements. The report, messaging, storage,
 * audit and analysis-services operations at the end only throw NotSupportedException.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Nodes;
using Allabex.SqlAdministrator.Configuration;

namespace Allabex.SqlAdministrator.DomainObjects
{
    /// <summary>
    /// The navigator operations of the administrator, run by DomainProxy for the navigator
    /// model: the tree of the server and the data of its nodes, read from the server's catalog.
    /// Data of the complex's own tables (report and messaging servers, audit) is not part of this
    /// code and says so.
    /// </summary>
    public class SqlAdminNavigatorHelper
    {
        /// <summary>
        /// Copies the configured connection string and overrides the initial catalog only when
        /// database is given; null or empty keeps the configured one. SqlDataAdapter.Fill opens and
        /// closes the connection itself. A statement with no result set leaves the table empty.
        /// </summary>
        private static DataTable Query(string database, string sql, params object[] parameters)
        {
            var builder = new SqlConnectionStringBuilder(SQLAdminSettings.ConnectionString);
            if (!string.IsNullOrEmpty(database))
                builder.InitialCatalog = database;
            using (var connection = new SqlConnection(builder.ConnectionString))
            using (var command = new SqlCommand(sql, connection))
            {
                // Binds parameters by position. For example, Query("master", sql, "Sales", true)
                // binds @p0 = "Sales" and @p1 = true, so the SQL must use those names. A null
                // value is sent as DBNull.
                for (int i = 0; i < parameters.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, parameters[i] ?? DBNull.Value);
                var table = new DataTable();
                using (var adapter = new SqlDataAdapter(command))
                    adapter.Fill(table);
                return table;
            }
        }

        /// <summary>
        /// Runs a statement through Query and drops the table. A failure surfaces as the exception
        /// from Fill, and success always returns the empty string.
        /// </summary>
        private static string Execute(string database, string sql, params object[] parameters)
        {
            Query(database, sql, parameters);
            return "";
        }

        /// <summary>
        /// Builds rather than throws the exception, with the operation's name formatted into the
        /// message; the stubs below throw what it returns.
        /// </summary>
        private static Exception ProductOperation(string operation)
        {
            return new NotSupportedException(string.Format(
                "Операция '{0}' выполняется процедурами базы данных комплекса, которых нет в этом коде.", operation));
        }

        /// <summary>
        /// Shared by the two analysis-services tree stubs.
        /// </summary>
        private static Exception NoAmo()
        {
            return new NotSupportedException("Службы анализа недоступны: объекты управления AMO есть только в Windows.");
        }

        /// <summary>
        /// Shorthand for the NavigatorLeaf constructor. Every call in this class passes the same
        /// text as both name and description.
        /// </summary>
        private static NavigatorLeaf Node(string name, string description, SqlAdminNodeType nodeType, bool hasNodes)
        {
            return new NavigatorLeaf(name, description, nodeType, hasNodes);
        }

        /// <summary>
        /// The top of the navigator for the server type (first of the first argument): the SQL
        /// Server with its databases, jobs and audit folders, or the analysis server with its
        /// databases.
        /// </summary>
        public ITreeStruct<ILeaf> GetTree(CommandArguments arguments)
        {
            // Arguments[0] must be an object array whose first element is a boxed ServerType; its
            // other elements are not read.
            var key = (object[])arguments.Arguments[0];
            var serverType = (ServerType)key[0];
            var tree = new TreeStructure();
            if (serverType == ServerType.SSAS)
            {
                // The analysis server node is built from settings alone. Its one folder child is
                // marked as having nodes, and SqlAdminNodesLoaded marks the root's children as
                // already present.
                var ssas = Node(SQLAdminSettings.Instance.SSAServerName, SQLAdminSettings.Instance.SSAServerName, SqlAdminNodeType.Ssas, true);
                ssas.Items.Add(Node("Базы данных", "Базы данных", SqlAdminNodeType.SsasServerFolder, true));
                // The server's name is known from the settings; its other properties need AMO, which is not here.
                foreach (var property in new[] { "Version", "Name", "Product", "Collation", "DataDir", "LogDir", "BackupDir" })
                    ssas.SqlAdminProperties[property] = property == "Name" ? SQLAdminSettings.Instance.SSAServerName : string.Empty;
                ssas.SqlAdminNodesLoaded = true;
                tree.Items.Add(ssas);
                return tree;
            }

            // Reads one row of server-level values. The serverproperty results are cast to
            // nvarchar so the columns come back as strings.
            var server = Query("master", "select @@servername as Name, cast(serverproperty('ProductVersion') as nvarchar(128)) as Version, " +
                "cast(serverproperty('Edition') as nvarchar(128)) as Edition, cast(serverproperty('Collation') as nvarchar(128)) as Collation").Rows[0];
            // @@servername may be NULL; the server name from the settings is used then.
            var name = server["Name"] == DBNull.Value ? SQLAdminSettings.Instance.Server : (string)server["Name"];
            var instance = Node(name, name, SqlAdminNodeType.Instance, true);
            // Every column becomes a property under its alias: Name, Version, Edition and
            // Collation.
            foreach (DataColumn column in server.Table.Columns)
                instance.SqlAdminProperties[column.ColumnName] = server[column];
            instance.Items.Add(Node("Базы данных", "Базы данных", SqlAdminNodeType.SqlBasesFolder, true));
            // Jobs is created with hasNodes false, unlike the databases and audit folders.
            instance.Items.Add(Node("Задания", "Задания", SqlAdminNodeType.Job, false));
            instance.Items.Add(Node("Аудит", "Аудит", SqlAdminNodeType.AuditFolder, true));
            instance.SqlAdminNodesLoaded = true;
            tree.Items.Add(instance);
            return tree;
        }

        /// <summary>
        /// The databases of the server, without the system ones when the first argument is set;
        /// each with its folders.
        /// </summary>
        public ITreeStruct<ILeaf> GetSqlBases(CommandArguments arguments)
        {
            // Arguments[0] must be a boxed bool.
            var hideSystem = (bool)arguments.Arguments[0];
            var tree = new TreeStructure();
            // With @p0 = 0 (false) the where clause keeps every database. With true, only
            // database_id above 4 passes, which leaves out master, tempdb, model and msdb (ids 1
            // to 4).
            foreach (DataRow row in Query("master", "select name from sys.databases where @p0 = 0 or database_id > 4 order by name", hideSystem).Rows)
            {
                var dbName = (string)row["name"];
                var database = Node(dbName, dbName, SqlAdminNodeType.DataBase, true);
                // Every database gets the same six folders, and only Objects is marked as having
                // nodes. The database is marked loaded because its folders are built here.
                database.Items.Add(Node("Объекты", "Объекты", SqlAdminNodeType.SqlBaseContainer, true));
                database.Items.Add(Node("Пользователи", "Пользователи", SqlAdminNodeType.Users, false));
                database.Items.Add(Node("Группы", "Группы", SqlAdminNodeType.Logins, false));
                database.Items.Add(Node("Серверы отчетов", "Серверы отчетов", SqlAdminNodeType.ReportServers, false));
                database.Items.Add(Node("Серверы сообщений", "Серверы сообщений", SqlAdminNodeType.MessagingServers, false));
                database.Items.Add(Node("Первичное хранилище", "Первичное хранилище", SqlAdminNodeType.PrimaryStore, false));
                database.SqlAdminNodesLoaded = true;
                tree.Items.Add(database);
            }
            return tree;
        }

        /// <summary>
        /// The tables, views, procedures and functions of the database (first argument), by kind.
        /// </summary>
        public ITreeStruct<ILeaf> GetDBNodes(CommandArguments arguments)
        {
            // The name becomes the initial catalog, so the sys.objects query below runs inside
            // that database.
            var dbName = (string)arguments.Arguments[0];
            var tree = new TreeStructure();
            // Each entry holds a caption, a sys.objects type code and the node kind given to
            // matching objects.
            var kinds = new[]
            {
                new object[] { "Таблицы", "U", SqlAdminNodeType.DbTable },
                new object[] { "Представления", "V", SqlAdminNodeType.DbView },
                new object[] { "Процедуры", "P", SqlAdminNodeType.DbProcedure },
                new object[] { "Функции", "FN", SqlAdminNodeType.DbFunction }
            };
            // One query serves all four categories. rtrim strips the padding of the two-character
            // type column so that "U " compares equal to "U". Shipped objects are excluded, and
            // names are schema-qualified, such as dbo.Orders.
            var objects = Query(dbName, "select schema_name(schema_id) + '.' + name as name, rtrim(type) as type from sys.objects where type in ('U', 'V', 'P', 'FN', 'IF', 'TF') and is_ms_shipped = 0 order by name");
            foreach (var kind in kinds)
            {
                var category = Node((string)kind[0], (string)kind[0], SqlAdminNodeType.DbCategory, true);
                foreach (DataRow row in objects.Rows)
                {
                    var type = (string)row["type"];
                    // Inline (IF) and table-valued (TF) functions go under the FN category with
                    // scalar functions. For example, a row of type "TF" matches only the fourth
                    // kind.
                    if (type == (string)kind[1] || ((string)kind[1] == "FN" && (type == "IF" || type == "TF")))
                        category.Items.Add(Node((string)row["name"], (string)row["name"], (SqlAdminNodeType)kind[2], false));
                }
                // Categories are added even when empty, and each is marked loaded because its
                // items are filled here.
                category.SqlAdminNodesLoaded = true;
                tree.Items.Add(category);
            }
            return tree;
        }

        /// <summary>
        /// Properties of the database (first argument), under the names the database view reads.
        /// </summary>
        public Hashtable GetDbProperties(CommandArguments arguments)
        {
            var dbName = (string)arguments.Arguments[0];
            // A name with no match returns no row, and Rows[0] then throws. Size sums file pages
            // of 8 KB into megabytes: 1280 pages × 8 / 1024.0 gives 10.0. The backup dates are the
            // latest full (D) and log (L) backups in msdb, and NumberOfUsers counts the database's
            // sessions in sysprocesses.
            var row = Query("master",
                "select d.name as Name, d.state_desc as Status, suser_sname(d.owner_sid) as Owner, d.create_date as DateCreated, " +
                "d.recovery_model_desc as RecoveryModel, d.collation_name as Collation, d.compatibility_level as CompatibilityLevel, " +
                "d.is_trustworthy_on as Trustworthy, " +
                "(select sum(cast(size as bigint)) * 8 / 1024.0 from sys.master_files f where f.database_id = d.database_id) as Size, " +
                "(select max(backup_finish_date) from msdb.dbo.backupset b where b.database_name = d.name and b.type = 'D') as LastDatabaseBackup, " +
                "(select max(backup_finish_date) from msdb.dbo.backupset b where b.database_name = d.name and b.type = 'L') as LastDatabaseLogBackup, " +
                "(select count(*) from master..sysprocesses p where p.dbid = d.database_id) as NumberOfUsers " +
                "from sys.databases d where d.name = @p0", dbName).Rows[0];
            var result = new Hashtable();
            foreach (DataColumn column in row.Table.Columns)
                result[column.ColumnName] = row[column] == DBNull.Value ? "" : row[column];
            // Some values are copied under second key names so both sets of names resolve.
            // SpaceAvailable is always empty and IsOldVersion always "NO".
            result["CreateDate"] = result["DateCreated"];
            result["Recovery"] = result["RecoveryModel"];
            result["LastBackupDate"] = result["LastDatabaseBackup"];
            result["LastLogBackupDate"] = result["LastDatabaseLogBackup"];
            result["NumUsers"] = result["NumberOfUsers"];
            result["SpaceAvailable"] = "";
            result["IsOldVersion"] = "NO";
            return result;
        }

        public string SetRecoveryModel(CommandArguments arguments)
        {
            // The database name is wrapped by quotename before it is joined into the dynamic
            // statement. The model is chosen in SQL: FULL or BULK_LOGGED in any letter case,
            // anything else simple. A null argument becomes "" through Convert.ToString and
            // therefore simple; "bulk_logged" gives set recovery bulk_logged.
            return Execute("master", "declare @s nvarchar(max) = N'alter database ' + quotename(@p0) + N' set recovery ' + " +
                "case upper(@p1) when 'FULL' then N'full' when 'BULK_LOGGED' then N'bulk_logged' else N'simple' end; exec(@s)",
                arguments.Arguments[0], Convert.ToString(arguments.Arguments[1]));
        }

        public string SetTrustworthy(CommandArguments arguments)
        {
            // Arguments[1] must be a boxed bool; true binds as 1 and turns trustworthy on, false
            // turns it off.
            return Execute("master", "declare @s nvarchar(max) = N'alter database ' + quotename(@p0) + N' set trustworthy ' + case when @p1 = 1 then N'on' else N'off' end; exec(@s)",
                arguments.Arguments[0], (bool)arguments.Arguments[1]);
        }

        public string SetUpdateReading(CommandArguments arguments) { throw ProductOperation("SetUpdateReading"); }

        /// <summary>
        /// The users of the database (first argument) and their logins.
        /// </summary>
        public DataTable GetDBSqlUsers(CommandArguments arguments)
        {
            // Runs in the database named by the first argument. Types S, U and G are SQL users,
            // Windows users and Windows groups. principal_id above 4 drops dbo, guest,
            // INFORMATION_SCHEMA and sys.
            return Query((string)arguments.Arguments[0],
                "select u.name as name, suser_sname(u.sid) as login, u.type_desc as type, u.create_date as created from sys.database_principals u " +
                "where u.type in ('S', 'U', 'G') and u.principal_id > 4 order by u.name");
        }

        /// <summary>
        /// The roles of the database (first argument).
        /// </summary>
        public DataTable GetDBSqlGroups(CommandArguments arguments)
        {
            // Only user-defined roles: fixed roles are excluded, and principal_id > 0 drops
            // public, whose id is 0.
            return Query((string)arguments.Arguments[0],
                "select name, create_date as created from sys.database_principals where type = 'R' and is_fixed_role = 0 and principal_id > 0 order by name");
        }

        /// <summary>
        /// The SQL Agent jobs of the server.
        /// </summary>
        public DataTable GetTasks(CommandArguments arguments)
        {
            // The left join keeps jobs with no sysjobservers row; their last-run columns are then
            // NULL.
            return Query("msdb",
                "select cast(j.job_id as nvarchar(36)) as job_id, j.name as job_name, cast(j.enabled as bit) as enabled, j.date_created as job_date, " +
                "s.last_outcome_message as job_history, s.last_run_date, s.last_run_time, s.last_run_duration " +
                "from msdb.dbo.sysjobs j left join msdb.dbo.sysjobservers s on s.job_id = j.job_id order by j.name");
        }

        /// <summary>
        /// These stubs always throw NotSupportedException, so callers get the exception rather than
        /// an empty result.
        /// </summary>
        public DataTable GetReportServersList(CommandArguments arguments) { throw ProductOperation("GetReportServersList"); }
        public DataTable GetMessagingServersList(CommandArguments arguments) { throw ProductOperation("GetMessagingServersList"); }
        public DataTable GetPrimaryStoresList(CommandArguments arguments) { throw ProductOperation("GetPrimaryStoresList"); }
        /// <summary>
        /// The two analysis-services tree requests fail with the AMO message instead.
        /// </summary>
        public ITreeStruct<ILeaf> GetSsasNodes(CommandArguments arguments) { throw NoAmo(); }
        public ITreeStruct<ILeaf> GetSsasDatabaseNodes(CommandArguments arguments) { throw NoAmo(); }
        public ITreeStruct<ILeaf> GetAuditNodes(CommandArguments arguments) { throw ProductOperation("GetAuditNodes"); }
        public DataTable GetAuditSettings(CommandArguments arguments) { throw ProductOperation("GetAuditSettings"); }
        public DataTable GetAuditBlockedLogins(CommandArguments arguments) { throw ProductOperation("GetAuditBlockedLogins"); }
        public object SetAuditState(CommandArguments arguments) { throw ProductOperation("SetAuditState"); }
        public object SetAuditTryNastr(CommandArguments arguments) { throw ProductOperation("SetAuditTryNastr"); }
        public object AuditUnblockUser(CommandArguments arguments) { throw ProductOperation("AuditUnblockUser"); }
        public object SetBlockDbUser(CommandArguments arguments) { throw ProductOperation("SetBlockDbUser"); }
        public HtmlResult SetBlockLogin(CommandArguments arguments) { throw ProductOperation("SetBlockLogin"); }
        public HtmlResult GetUserJournal(CommandArguments arguments) { throw ProductOperation("GetUserJournal"); }
    }
}
