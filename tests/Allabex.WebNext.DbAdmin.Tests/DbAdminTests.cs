using System.Collections.Concurrent;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.DbClient;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.DbAdmin.Models;
using Xunit;

public class DbAdminTests
{
    // Session storage kept in memory for the test (the host uses Redis or SQL storage).
    internal class MemoryStorage : ISessionStorage
    {
        /// <summary>
        /// Entries are keyed by client id and key joined together. A missing entry reads as null,
        /// and the typed Get also gives null when the stored value is of another type.
        /// </summary>
        public readonly ConcurrentDictionary<string, object> Items = new();
        public object Get(string c, string k) => Items.TryGetValue(c + k, out var v) ? v : null;
        public T Get<T>(string c, string k) where T : class => Get(c, k) as T;
        public void Put(string c, string k, object o) => Items[c + k] = o;
        public bool ContainsKey(string c, string k) => Items.ContainsKey(c + k);
        public bool Remove(string c, string k) => Items.TryRemove(c + k, out _);
        public Task<object> GetAsync(string c, string k, CancellationToken t = default) => Task.FromResult(Get(c, k));
        public Task<T> GetAsync<T>(string c, string k, CancellationToken t = default) where T : class => Task.FromResult(Get<T>(c, k));
        public Task PutAsync(string c, string k, object o, CancellationToken t = default) { Put(c, k, o); return Task.CompletedTask; }
        public Task<bool> ContainsKeyAsync(string c, string k, CancellationToken t = default) => Task.FromResult(ContainsKey(c, k));
        public Task<bool> RemoveAsync(string c, string k, CancellationToken t = default) => Task.FromResult(Remove(c, k));
    }

    private class Accessor : IUserSessionAccessor
    {
        public UserSession UserSession { get; set; }
        public Microsoft.AspNetCore.Http.HttpContext HttpContext { get; set; }
        public string SourceDocument { get; set; }
    }

    [Fact]
    public async Task DataSourceStorage_PutsAndRemovesAllKeysOfTheServer()
    {
        var session = new UserSession { ClientId = "c1", DataSource = new DataSource(new ConnectionSettings { Server = "127.0.0.1:5432" }) };
        var storage = new MemoryStorage();
        // The storage keeps each value in the session storage, and a list of its own keys under
        // one key for the session's server.
        var sut = new SqlAdminDataSourceStorage(new Accessor { UserSession = session }, storage);

        var ds = new DataSource();
        await sut.PutAsync("k1", ds);
        Assert.Same(ds, await sut.GetAsync("k1"));
        Assert.Equal(new List<string> { "k1" }, storage.Get<List<string>>("c1", "sqladmin_127_0_0_1_5432"));

        // Removes every listed key and the list itself, so nothing is left in the memory storage.
        await sut.RemoveAllKeysAsync();
        Assert.Empty(storage.Items);
    }

    [Fact]
    public void SqlAdminParam_ToINode_BuildsParentChain()
    {
        // A server node as root and a database node below it with one child. The parent and
        // children links are set by hand on SqlAdminParam.
        var root = new SqlAdminParam { INode = new SqlAdminNavigationItem { Name = "server" } };
        var db = new SqlAdminParam { parent = root, INode = new SqlAdminNavigationItem { Name = "db", SqlAdminNodeType = SqlAdminNodeType.SqlServerDb },
            children = new List<SqlAdminParam> { new() { INode = new SqlAdminNavigationItem { Name = "mail" } } } };

        // ToINode carries the parent link up and the children down into the node tree.
        var node = db.ToINode();

        Assert.Equal("db", node.Data.Name);
        Assert.Equal("server", node.Parent.Data.Name);
        Assert.Equal("mail", node.DirectChildren.Nodes.Single().Data.Name);
    }
}

public class SqlFileTests
{
    [Fact]
    public async Task DownloadBackupFile_SendsTheUsersBackupAndAnswers404ForAMissingOne()
    {
        await using var host = await DbAdminHost.StartAsync();
        // The path provider puts backups under the temp path in SqlAdmin/<user id>. User 7 is the
        // user that DbAdminHost signs in, and the file name contains a space.
        var path = new SqlAdminPathProvider().FullServerBackupDbPath(new UserSession { Id = 7 }, "crm 1.bak");
        await File.WriteAllTextAsync(path, "backup");
        try
        {
            // The fileName in the body is URL-encoded ("%20" for the space) and has to match the
            // file written above. A name with no file gives 404.
            var response = await host.Client.PostAsync("SqlFile/DownloadBackupFile", new StringContent("{\"fileName\":\"crm%201.bak\"}", System.Text.Encoding.UTF8, "application/json"));
            Assert.Equal("backup", await response.Content.ReadAsStringAsync());

            response = await host.Client.PostAsync("SqlFile/DownloadBackupFile", new StringContent("{\"fileName\":\"none.bak\"}", System.Text.Encoding.UTF8, "application/json"));
            Assert.Equal(System.Net.HttpStatusCode.NotFound, response.StatusCode);
        }
        finally
        {
            // Removes user 7's backup folder even when an assertion fails.
            Directory.Delete(Path.Combine(Allabex.WebNext.Core.PathProvider.TempPath, "SqlAdmin", "7"), true);
        }
    }
}

public class BlocksMonitorTests
{
    private static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;

    [Fact]
    public async Task LoadOutcome_ListsTheBlockedSessionWithItsBlocker()
    {
        string host = Env("PGHOST", "127.0.0.1"), user = Env("PGUSER", "postgres"), password = Env("PGPASSWORD", "postgres");
        var server = $"Host={host};Username={user};Password={password}";
        // A GUID without hyphens keeps the database name unique and usable unquoted in SQL.
        var name = "dbadmin_blocks_" + Guid.NewGuid().ToString("N");
        await using (var admin = new Npgsql.NpgsqlConnection(server + ";Database=postgres"))
        {
            await admin.OpenAsync();
            await new Npgsql.NpgsqlCommand($"create database {name}", admin).ExecuteNonQueryAsync();
        }
        try
        {
            await using var holder = new Npgsql.NpgsqlConnection($"{server};Database={name}");
            await using var waiter = new Npgsql.NpgsqlConnection($"{server};Database={name}");
            await holder.OpenAsync();
            await waiter.OpenAsync();
            // The holder leaves a transaction open after updating the row, so it keeps the row
            // locked; the waiter's update below then blocks.
            await new Npgsql.NpgsqlCommand("create table t (id int); insert into t values (1)", holder).ExecuteNonQueryAsync();
            await new Npgsql.NpgsqlCommand("begin; update t set id = 2", holder).ExecuteNonQueryAsync();
            // The process id is read before the waiter gets busy with its blocked command.
            var waiterPid = waiter.ProcessID;
            // Not awaited: the update can only finish once the holder rolls back.
            var blocked = new Npgsql.NpgsqlCommand("update t set id = 3", waiter).ExecuteNonQueryAsync();
            // Polls every 50 ms until PostgreSQL reports a blocker for the waiter, so the monitor
            // is queried only while the block exists. The count comes back boxed, hence the "is 0"
            // test.
            while (await new Npgsql.NpgsqlCommand("select cardinality(pg_blocking_pids(@pid))", holder) { Parameters = { new Npgsql.NpgsqlParameter("pid", waiterPid) } }.ExecuteScalarAsync() is 0)
                await Task.Delay(50);

            // The host's session connects to the scratch database with the test login, so the
            // monitor lists that database's sessions.
            await using (var app = await DbAdminHost.StartAsync(new ConnectionSettings { DataSourceType = DataSourceTypes.PostgreSql, Server = host, DataBase = name, UserName = user, Password = password }))
            {
                var json = Newtonsoft.Json.Linq.JObject.Parse(await (await app.Client.PostAsync("BlocksMonitor/LoadOutcome", null)).Content.ReadAsStringAsync());
                // Maps each session id to its blocking session id. The waiter's blocker must be
                // the holder's pid, while the holder itself shows an empty blocker.
                var rows = json["data"].ToDictionary(row => (int)row["session_id"], row => (string)row["blocking_session_id"]);
                Assert.Equal(holder.ProcessID.ToString(), rows[waiterPid]);
                Assert.Equal("", rows[holder.ProcessID]);
                Assert.Contains("sql_text", json["columns"].Select(c => (string)c));
            }

            // The rollback releases the lock and the blocked update is awaited, so both
            // connections are idle before they are disposed.
            await new Npgsql.NpgsqlCommand("rollback", holder).ExecuteNonQueryAsync();
            await blocked;
        }
        finally
        {
            // Clearing the pools closes idle pooled connections to the database; "with (force)"
            // ends any that remain, so the drop can go through.
            Npgsql.NpgsqlConnection.ClearAllPools();
            await using var admin = new Npgsql.NpgsqlConnection(server + ";Database=postgres");
            await admin.OpenAsync();
            await new Npgsql.NpgsqlCommand($"drop database if exists {name} with (force)", admin).ExecuteNonQueryAsync();
        }
    }
}

public class SqlQueryManagerTests
{
    private static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;

    [Fact]
    public async Task ListsDatabasesReadsDboSchemaAndRunsQueries()
    {
        string host = Env("PGHOST", "127.0.0.1"), user = Env("PGUSER", "postgres"), password = Env("PGPASSWORD", "postgres");
        var server = $"Host={host};Username={user};Password={password}";
        var name = "dbadmin_query_" + Guid.NewGuid().ToString("N");
        await using (var admin = new Npgsql.NpgsqlConnection(server + ";Database=postgres"))
        {
            await admin.OpenAsync();
            await new Npgsql.NpgsqlCommand($"create database {name}", admin).ExecuteNonQueryAsync();
        }
        try
        {
            await using (var db = new Npgsql.NpgsqlConnection($"{server};Database={name}"))
            {
                await db.OpenAsync();
                // Two rows with three columns give the schema read and the query something to
                // return.
                await new Npgsql.NpgsqlCommand("create schema dbo; create table dbo.t (id int, amount numeric(10,2), name varchar(20)); insert into dbo.t values (1, 1, 'a'), (2, 2, 'b')", db).ExecuteNonQueryAsync();
            }
            await using var app = await DbAdminHost.StartAsync(new ConnectionSettings { DataSourceType = DataSourceTypes.PostgreSql, Server = host, DataBase = name, UserName = user, Password = password });
            // Local helper: posts the body as JSON to a SqlQueryManager action and parses the JSON
            // answer.
            async Task<Newtonsoft.Json.Linq.JObject> Post(string action, object body) => Newtonsoft.Json.Linq.JObject.Parse(await (await app.Client.PostAsync("SqlQueryManager/" + action,
                new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(body), System.Text.Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync());

            // With only dbServer given, the tool lists that server's databases through the
            // session's login.
            var list = await Post("GetDbList", new { dbServer = host });
            Assert.Contains(name, list["data"].Select(d => (string)d["name"]));

            var schema = await Post("GetDboTablesSchema", new { dbServer = host, dbName = name });
            // The schema maps "dbo.t" to its column names in table order.
            Assert.Equal(new[] { "id", "amount", "name" }, schema["schema"]["dbo.t"].Select(t => (string)t));

            // Two rows come back with no error; the second row, by id order, has name "b".
            var result = await Post("ExecuteQuery", new { dbServer = host, dbName = name, sqlQuery = "select * from dbo.t order by id" });
            Assert.Equal((false, 2, "b"), ((bool)result["hasError"], (int)result["rowsCount"], (string)result["tables"][0]["table"][1]["name"]));

            // A failing query is answered with hasError and the server's message, which names the
            // missing table.
            var failed = await Post("ExecuteQuery", new { dbServer = host, dbName = name, sqlQuery = "select * from dbo.none" });
            Assert.True((bool)failed["hasError"]);
            Assert.Contains("none", (string)failed["messages"][0]);

            // The result saved to a file comes back as windows-1251 text, tab-separated.
            var file = await app.Client.PostAsync("SqlQueryManager/ExecuteQueryAndSaveToFile", new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(
                new { dbServer = host, dbName = name, sqlQuery = "select id, 'я' || name as name from dbo.t order by id" }), System.Text.Encoding.UTF8, "application/json"));
            // A header line of column names, then one line per row, all tab-separated and ending
            // in "\n". The "я" prefix checks that the bytes are in the 1251 code page.
            Assert.Equal("id\tname\n1\tяa\n2\tяb\n", System.Text.Encoding.GetEncoding(1251).GetString(await file.Content.ReadAsByteArrayAsync()));
        }
        finally
        {
            Npgsql.NpgsqlConnection.ClearAllPools();
            await using var admin = new Npgsql.NpgsqlConnection(server + ";Database=postgres");
            await admin.OpenAsync();
            await new Npgsql.NpgsqlCommand($"drop database if exists {name} with (force)", admin).ExecuteNonQueryAsync();
        }
    }

    /// <summary>
    /// A session signed in on one server as a login without administrator rights switches the query tool to
    /// another server with an administrator's login: the tool connects to and checks the requested server.
    /// </summary>
    [Fact]
    public async Task SwitchingServerConnectsWithTheRequestedLogin()
    {
        string host = Env("PGHOST", "127.0.0.1"), user = Env("PGUSER", "postgres"), password = Env("PGPASSWORD", "postgres");
        var server = $"Host={host};Username={user};Password={password};Database=postgres";
        // Eight hex characters of a GUID give a short unique role name.
        var reader = "dbadmin_reader_" + Guid.NewGuid().ToString("N")[..8];
        await using (var admin = new Npgsql.NpgsqlConnection(server))
        {
            await admin.OpenAsync();
            // A login role whose password is its own name and which has no administrator rights.
            await new Npgsql.NpgsqlCommand($"create role {reader} login password '{reader}'", admin).ExecuteNonQueryAsync();
        }
        try
        {
            await using var app = await DbAdminHost.StartAsync(new ConnectionSettings { DataSourceType = DataSourceTypes.PostgreSql, Server = host == "localhost" ? "127.0.0.1" : "localhost", DataBase = "postgres", UserName = reader, Password = reader });
            // The request carries the server, the administrator's login and password, and the
            // database type as its number.
            var login = new { dbServer = host, dbLogin = user, dbPassword = password, dbType = (int)DataSourceTypes.PostgreSql };
            var list = await app.Client.PostAsync("SqlQueryManager/GetDbList", new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(login), System.Text.Encoding.UTF8, "application/json"));
            Assert.Contains("postgres", Newtonsoft.Json.Linq.JObject.Parse(await list.Content.ReadAsStringAsync())["data"].Select(d => (string)d["name"]));

            var result = await app.Client.PostAsync("SqlQueryManager/ExecuteQuery", new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(
                new { login.dbServer, login.dbLogin, login.dbPassword, login.dbType, sqlQuery = "select current_user as name" }), System.Text.Encoding.UTF8, "application/json"));
            // current_user is the requested login, not the session's role, so the query ran with
            // the credentials sent in the request.
            Assert.Equal(user, (string)Newtonsoft.Json.Linq.JObject.Parse(await result.Content.ReadAsStringAsync())["tables"][0]["table"][0]["name"]);
        }
        finally
        {
            // Pools are cleared before the role is dropped, in case open connections still use it.
            Npgsql.NpgsqlConnection.ClearAllPools();
            await using var admin = new Npgsql.NpgsqlConnection(server);
            await admin.OpenAsync();
            await new Npgsql.NpgsqlCommand($"drop role if exists {reader}", admin).ExecuteNonQueryAsync();
        }
    }
}

public class SysAdminTests
{
    /// <summary>
    /// The system administrator's controllers (limited by the session's IsSysAdmin) reach their actions:
    /// a job's empty command is answered without a database; a trace file's download without a file is refused.
    /// </summary>
    [Fact]
    public async Task SysAdminReachesServerJobsAndTraceFiles()
    {
        // Default host: an administrator session with no database named in its connection.
        await using var host = await DbAdminHost.StartAsync();

        // An empty command is answered with a "missing command" message without touching a
        // database.
        var check = await host.Client.PostAsync("ServerJobsEdit/CheckCommand", new StringContent("{\"command\":\"\"}", System.Text.Encoding.UTF8, "application/json"));
        // Saving a trace file for a key with no file behind it is refused with 400.
        var file = await host.Client.PostAsync("SqlTraceFile/SaveFile?key=k1", null);

        Assert.Contains("Отсутствует команда", await check.Content.ReadAsStringAsync());
        Assert.Equal(System.Net.HttpStatusCode.BadRequest, file.StatusCode);
    }

    /// <summary>
    /// A signed-in user without the administrator flags is refused with 401 by a controller whose model refuses it.
    /// </summary>
    [Fact]
    public async Task AUserWithoutTheFlagsIsRefusedWith401()
    {
        // With admin false, both the system and general administrator flags of the session are
        // false.
        await using var host = await DbAdminHost.StartAsync(admin: false);

        // Loading the database list is refused with 401 for such a session.
        var load = await host.Client.PostAsync("DbList/Load", null);

        Assert.Equal(System.Net.HttpStatusCode.Unauthorized, load.StatusCode);
    }
}

public class SqlAdminMailListTests
{
    private static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;

    /// <summary>
    /// The mail of the message server's node: listed without drafts, with sender and recipients;
    /// marking marks the recipients' copies deleted, deleting removes the message.
    /// </summary>
    [Fact]
    public async Task ListsMarksAndDeletesTheMessagesOfTheNodesDatabase()
    {
        string host = Env("PGHOST", "127.0.0.1"), user = Env("PGUSER", "postgres"), password = Env("PGPASSWORD", "postgres");
        var server = $"Host={host};Username={user};Password={password}";
        var name = "dbadmin_mail_" + Guid.NewGuid().ToString("N");
        await using (var admin = new Npgsql.NpgsqlConnection(server + ";Database=postgres"))
        {
            await admin.OpenAsync();
            await new Npgsql.NpgsqlCommand($"create database {name}", admin).ExecuteNonQueryAsync();
        }
        try
        {
            await using var db = new Npgsql.NpgsqlConnection($"{server};Database={name}");
            await db.OpenAsync();
            // mail.sql comes from the test output folder. Message 1 is sent and message 2 is a
            // draft. Of message 1's addressees, type 0 is read back as the sender and type 1 as a
            // recipient.
            await new Npgsql.NpgsqlCommand(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "mail.sql")) +
                ";insert into dbo.mail_messages (id, theme, is_draft) values (1, 'report', false), (2, 'draft', true);" +
                "insert into dbo.mail_addressees (mail_id, addressee_type, uid, addressee_name) values (1, 0, 7, 'ivanov'), (1, 1, 8, 'petrov')", db).ExecuteNonQueryAsync();

            // The session connects to the postgres database. The node names the test database and
            // the message server type, so the mail actions work on the node's database, not the
            // session's.
            await using var app = await DbAdminHost.StartAsync(new ConnectionSettings { DataSourceType = DataSourceTypes.PostgreSql, Server = host, DataBase = "postgres", UserName = user, Password = password });
            var node = new { INode = new { DbName = name, SqlAdminNodeType = "SqlServerMessageServer" } };
            async Task<string> Post(string action, object body) => await (await app.Client.PostAsync("SqlAdminMailList/" + action,
                new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(body), System.Text.Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync();

            // Single: the draft is left out of the list.
            var list = Newtonsoft.Json.Linq.JObject.Parse(await Post("LoadMessageListOutcome", new { node }));
            var message = list["data"].Single();
            Assert.Equal(("report", "ivanov", "petrov"), ((string)message["theme"], (string)message["sender"]["displayName"], (string)message["sendTo"][0]["displayName"]));

            // Marking message 1 sets deleted on its recipient's copy (uid 8).
            await Post("MarkMessagesToDelete", new { node, messages = new[] { new { ID = 1 } } });
            Assert.Equal(true, await new Npgsql.NpgsqlCommand("select deleted from dbo.mail_addressees where uid = 8", db).ExecuteScalarAsync());

            // Deleting message 1 removes its row from mail_messages.
            await Post("DeleteMessages", new { node, messages = new[] { new { ID = 1 } } });
            Assert.Equal(0L, await new Npgsql.NpgsqlCommand("select count(*) from dbo.mail_messages where id = 1", db).ExecuteScalarAsync());
        }
        finally
        {
            Npgsql.NpgsqlConnection.ClearAllPools();
            await using var admin = new Npgsql.NpgsqlConnection(server + ";Database=postgres");
            await admin.OpenAsync();
            await new Npgsql.NpgsqlCommand($"drop database if exists {name} with (force)", admin).ExecuteNonQueryAsync();
        }
    }
}

public class DbListTests
{
    private static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;

    /// <summary>
    /// The database tree: the session's database (a folder holding its node with the node's menu); expanding it gives the branch of its
    /// message servers, which shows a message server made for it; a folder
    /// is no branch to expand. Migrations run in order up to the first that fails, which stays pending.
    /// </summary>
    [Fact]
    public async Task LoadsTheTreeAndKeepsTheMessageServersOfADatabase()
    {
        string host = Env("PGHOST", "127.0.0.1"), user = Env("PGUSER", "postgres"), password = Env("PGPASSWORD", "postgres");
        var server = $"Host={host};Username={user};Password={password}";
        var name = "dbadmin_list_" + Guid.NewGuid().ToString("N");
        // Database the test creates as a message server; it is dropped in finally along with the
        // main one.
        var messages = name + "_msg";
        await using (var admin = new Npgsql.NpgsqlConnection(server + ";Database=postgres"))
        {
            await admin.OpenAsync();
            await new Npgsql.NpgsqlCommand($"create database {name}", admin).ExecuteNonQueryAsync();
        }
        try
        {
            await using (var db = new Npgsql.NpgsqlConnection($"{server};Database={name}"))
            {
                await db.OpenAsync();
                // dbadmin.sql builds the schema the administration tree and migrations use.
                await new Npgsql.NpgsqlCommand(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "dbadmin.sql")), db).ExecuteNonQueryAsync();
            }
            await using var app = await DbAdminHost.StartAsync(new ConnectionSettings { DataSourceType = DataSourceTypes.PostgreSql, Server = host, DataBase = name, UserName = user, Password = password });
            async Task<Newtonsoft.Json.Linq.JObject> Post(string action, object body) => Newtonsoft.Json.Linq.JObject.Parse(await (await app.Client.PostAsync("DbList/" + action,
                new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(body), System.Text.Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync());

            // The tree holds a folder named after the session's database and flagged as current.
            // Its only child is the database node, whose menu groups contain a REINDEX command.
            var tree = await Post("Load", new { });
            var folder = tree["tree"].Single(n => (string)n["text"] == name);
            Assert.True((bool)folder["isCurrentDb"]);
            var dbNode = folder["children"].Single();
            // "?? []" skips menu entries that have no children.
            Assert.Contains("REINDEX", dbNode["menu"].SelectMany(m => m["children"]?.Select(c => (string)c["code"]) ?? []));

            // The database node's iNode goes back to the server unchanged as the node of later
            // requests.
            var node = new { INode = dbNode["iNode"] };
            // errorID 0 means the message server database was created.
            var created = await Post("CreateMessageServer", new { node, name = messages, checkMessagesInterval = 30, messageLifeTime = 7 });
            Assert.Equal(0, (int)created["errorID"]);

            var branch = await Post("GetNodeBranch", new { node });
            // Expanding a database answers with a non-empty dbSessionKey along with the branch.
            Assert.False(string.IsNullOrEmpty((string)branch["dbSessionKey"]));
            // The branch's first node has one child, the message servers group, and the server
            // made above is its only entry.
            var messageServers = branch["data"][0]["children"].Single();
            Assert.Equal(messages, (string)messageServers["children"].Single()["text"]);

            // Asking for the branch of the folder node gives a failed status.
            var folderBranch = await app.Client.PostAsync("DbList/GetNodeBranch", new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(new { node = new { INode = folder["iNode"] } }), System.Text.Encoding.UTF8, "application/json"));
            Assert.False(folderBranch.IsSuccessStatusCode);

            await using (var db = new Npgsql.NpgsqlConnection($"{server};Database={name}"))
            {
                await db.OpenAsync();
                // Migration 001 is valid; 002 selects from a table that does not exist.
                await new Npgsql.NpgsqlCommand("insert into dbo.migrations (id, script) values ('001', 'create table dbo.t1 (id int)'), ('002', 'select * from dbo.none')", db).ExecuteNonQueryAsync();
            }
            // Before the run, 001 is reported as not done.
            Assert.Contains("001 — не выполнена", (string)(await Post("CheckMigration", new { node }))["message"]);
            // The run goes in id order: 001 succeeds, then 002 fails and the run stops there.
            var run = (string)(await Post("RunMigration", new { node }))["message"];
            Assert.Equal((true, true), (run.Contains("Миграция 001 выполнена"), run.Contains("Ошибка миграции 002")));
            // After the run, 002 stays pending.
            Assert.Contains("002 — не выполнена", (string)(await Post("CheckMigration", new { node }))["message"]);
        }
        finally
        {
            Npgsql.NpgsqlConnection.ClearAllPools();
            await using var admin = new Npgsql.NpgsqlConnection(server + ";Database=postgres");
            await admin.OpenAsync();
            // Drops the message server database as well as the main one.
            await new Npgsql.NpgsqlCommand($"drop database if exists {name} with (force); drop database if exists {messages} with (force)", admin).ExecuteNonQueryAsync();
        }
    }
}

public class BackupFilePathTests
{
    /// <summary>
    /// The folder gets one separator before the "&lt;db&gt;_&lt;stamp&gt;.bak" name: the native one after a native
    /// path, the alternate one after an alternate or bare path, none when it ends in one.
    /// </summary>
    [Theory]
    [InlineData("/bak", "/bak/crm_")]
    [InlineData("/bak/", "/bak/crm_")]
    [InlineData("bak", "bak/crm_")]
    public void CreateBackupFilePath_AddsOneSeparatorAndTheStampedName(string folder, string prefix)
    {
        // Database "crm" and a backup folder as in the row's case.
        var path = DbListInnerModel.CreateBackupFilePath("crm", folder);

        Assert.StartsWith(prefix, path);
        // The name ends in "_", a 14-digit stamp and ".bak".
        Assert.Matches(@"_\d{14}\.bak$", path);
    }

    /// <summary>
    /// The stamp counts the hours to 24: a backup after noon is not named as the one twelve hours before.
    /// </summary>
    [Fact]
    public void CreateBackupFilePath_StampsTheHourOf24()
    {
        // A zone where it is now afternoon (Etc/GMT-N is N hours east of UTC).
        var east = Enumerable.Range(-12, 27).First(h => (DateTime.UtcNow.Hour + h + 24) % 24 >= 13);
        // The current TZ is saved so finally can put it back.
        var tz = Environment.GetEnvironmentVariable("TZ");
        // The range -12..14 gives the first offset at which the local hour is 13 or later. For
        // example, at 03 UTC the offset -12 already gives hour 15, so TZ becomes Etc/GMT+12.
        Environment.SetEnvironmentVariable("TZ", east > 0 ? $"Etc/GMT-{east}" : $"Etc/GMT+{-east}");
        // Clears .NET's cached zone data so that DateTime.Now and the code under test use the new
        // TZ.
        TimeZoneInfo.ClearCachedData();
        try
        {
            var path = DbListInnerModel.CreateBackupFilePath("crm", "/bak");

            // The ten characters after "/bak/crm_" must equal local time as yyyyMMddHH. With an
            // afternoon hour, a 12-hour stamp would not match.
            Assert.Equal(DateTime.Now.ToString("yyyyMMddHH"), path.Substring("/bak/crm_".Length, 10));
        }
        finally
        {
            // Restores TZ and clears the cache again so later tests use the original zone.
            Environment.SetEnvironmentVariable("TZ", tz);
            TimeZoneInfo.ClearCachedData();
        }
    }
}
