/*
 * Runs the host's DbList endpoints against a real PostgreSQL server. Each test but the last gets
 * its own new database loaded from the schema script, a host started on it, that database's tree
 * node and a post helper that returns the raw response text. Tests call endpoints in sequence and
 * check the JSON answers, and they also read the database state directly through separate
 * connections. Cleanup drops the main database and its _x and _r siblings, so any extra database a
 * test makes must use one of those suffixes. The last test starts its own host on the system
 * database to check session keys.
 */
using Allabex.DbClient;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Allabex.WebNext.DbAdmin.Tests;

/// <summary>
/// The database tree's menu jobs on a PostgreSQL database (DbList): maintenance, properties and files, rename,
/// delete, backup and the mail server switch.
/// </summary>
public class DbListAdminTests
{
    /// <summary>
    /// Pooling=false makes every helper connection close its server session on dispose, so the test
    /// itself leaves no idle sessions on the databases it renames or drops.
    /// </summary>
    private static readonly string Server = $"Host={Env("PGHOST", "127.0.0.1")};Username={Env("PGUSER", "postgres")};Password={Env("PGPASSWORD", "postgres")};Pooling=false";

    /// <summary>
    /// Only an unset variable falls back to the default; a variable set to an empty string is used
    /// as it is.
    /// </summary>
    private static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;

    /// <summary>
    /// Each call opens a fresh connection to the named database and returns the first column of the
    /// first row, or null when the command yields no rows (as for create or drop). A string with
    /// several semicolon-separated statements runs as one command, which the setup and cleanup rely
    /// on.
    /// </summary>
    private static async Task<object> ScalarAsync(string database, string sql)
    {
        await using var connection = new Npgsql.NpgsqlConnection($"{Server};Database={database}");
        await connection.OpenAsync();
        return await new Npgsql.NpgsqlCommand(sql, connection).ExecuteScalarAsync();
    }

    /// <summary>
    /// The host on a new database made from 081's schema, the database's node of the tree, and a post to DbList.
    /// </summary>
    private static async Task WithDatabaseAsync(Func<string, object, Func<string, object, Task<string>>, Task> body)
    {
        // The "N" format gives 32 lowercase hex digits with no hyphens, so the name is a valid
        // unquoted identifier that PostgreSQL keeps unchanged, and it matches datname and the
        // tree's node text exactly.
        var name = "dbadmin_jobs_" + Guid.NewGuid().ToString("N");
        await ScalarAsync("postgres", $"create database {name}");
        try
        {
            // The schema is in place before the host starts, so tables the tests read later, such
            // as mail_server_state and message_server_links, already exist.
            await ScalarAsync(name, await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "dbadmin.sql")));
            // The host is disposed at the end of the try block, before the finally block drops the
            // databases.
            await using var app = await DbAdminHost.StartAsync(new ConnectionSettings { DataSourceType = DataSourceTypes.PostgreSql, Server = Env("PGHOST", "127.0.0.1"),
                DataBase = name, UserName = Env("PGUSER", "postgres"), Password = Env("PGPASSWORD", "postgres") });
            // Post returns the body whatever the status code, so a test that needs to check for
            // failure uses its own helper that returns the response.
            async Task<string> Post(string action, object request) => await (await app.Client.PostAsync("DbList/" + action,
                new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(request), System.Text.Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync();
            var tree = JObject.Parse(await Post("Load", new { }));
            // Single throws unless exactly one top-level node carries the database's name and that
            // node has exactly one child. The child's iNode is passed on wrapped as INode, the
            // shape the endpoints take as a node.
            await body(name, new { INode = tree["tree"].Single(n => (string)n["text"] == name)["children"].Single()["iNode"] }, Post);
        }
        finally
        {
            // Clearing the pools closes idle pooled connections held by this process, including
            // the host's, and "with (force)" ends any other sessions before each drop.
            Npgsql.NpgsqlConnection.ClearAllPools();
            await ScalarAsync("postgres", $"drop database if exists {name} with (force); drop database if exists {name}_x with (force); drop database if exists {name}_r with (force)");
        }
    }

    [Fact]
    public async Task Maintenance_runs_and_the_database_tells_its_properties_files_and_sessions() => await WithDatabaseAsync(async (name, node, post) =>
    {
        // These three jobs answer the literal text true.
        foreach (var action in new[] { "UpdateStatisticDatabase", "IndexDefragmentation", "ReindexDatabase" })
            Assert.Equal("true", await post(action, new { node }));
        // These two answer a JSON object whose errorID is 0 on success.
        foreach (var action in new[] { "ShrinkDatabase", "CheckDatabase" })
            Assert.Equal(0, (int)JObject.Parse(await post(action, new { node }))["errorID"]);

        Assert.Contains("Владелец: ", (string)JObject.Parse(await post("ReadDatabaseProperty", new { node }))["message"]);
        Assert.Contains($"<datname>{name}</datname>", await post("GetPerformanceInformation", new { node }));
        Assert.Equal(name, (string)JObject.Parse(await post("GetDbFilesInfo", new { node }))["rows"][0]["name"]);
        // PostgreSQL keeps each database's files under base/ in its data directory, so the value
        // is a path relative to it.
        Assert.StartsWith("base/", (string)JObject.Parse(await post("CheckSourceDatabase", new { node }))["value"]);
        // The request is keyed by name rather than by node, and fail is true because the database
        // has open sessions at this point.
        Assert.True((bool)JObject.Parse(await post("CheckDbConnectionsExists", new { dbName = name }))["fail"]);
    });

    [Fact]
    public async Task A_database_is_renamed_deleted_and_backed_up_and_the_mail_server_switched_on() => await WithDatabaseAsync(async (name, node, post) =>
    {
        // The database is made outside the host, through the system database, and its suffix lets
        // cleanup drop it if the test stops midway.
        await ScalarAsync("postgres", $"create database {name}_x");
        // The application reads each database it then renames and deletes (its idle connections to them stay pooled).
        await post("ReadDatabaseProperty", new { node = new { INode = new { DbName = name + "_x", SqlAdminNodeType = "SqlServerDb" } } });
        await post("RenameDatabase", new { dbName = name + "_x", newDbName = name + "_r" });
        await post("ReadDatabaseProperty", new { node = new { INode = new { DbName = name + "_r", SqlAdminNodeType = "SqlServerDb" } } });
        // count(*) is bigint, so the expected value is a long.
        Assert.Equal(1L, await ScalarAsync("postgres", $"select count(*) from pg_database where datname = '{name}_r'"));
        await post("DeleteDatabase", new { dbName = name + "_r" });
        // The C# string yields \_, and backslash is LIKE's default escape, so the underscore
        // matches literally. A count of 0 therefore means both the _x and _r databases are gone.
        Assert.Equal(0L, await ScalarAsync("postgres", $"select count(*) from pg_database where datname like '{name}\\_%'"));

        // The folder is named after the database, so concurrent runs do not share a backup path.
        var folder = Path.Combine(Path.GetTempPath(), name);
        var backupParams = new { dbName = name, backupFilename = "copy.bak", backupPath = folder };
        Assert.Equal(0, (int)JObject.Parse(await post("CheckBackupSpace", new { backupParams }))["errorID"]);
        await post("BackupDataBase", new { backupParams });
        // The backup is a text dump, so it contains the name of a table from the schema script.
        Assert.Contains("mail_server_state", await File.ReadAllTextAsync(Path.Combine(folder, "copy.bak")));
        Directory.Delete(folder, true);

        await post("TurnSwitchMailServer", new { isTurnOn = true });
        // The value comes back boxed as a bool, hence the comparison with true as an object.
        Assert.Equal(true, await ScalarAsync(name, "select is_on from dbo.mail_server_state"));
    });

    [Fact]
    public async Task A_message_server_is_configured_linked_detached_and_attached_and_the_software_objects_archived() => await WithDatabaseAsync(async (name, node, post) =>
    {
        // The message server's database uses the _x suffix so cleanup drops it.
        var messages = name + "_x";
        await post("CreateMessageServer", new { node, name = messages, checkMessagesInterval = 30, messageLifeTime = 7 });
        var branch = JObject.Parse(await post("GetNodeBranch", new { node }));
        // The branch nests the new server two levels down under the first data entry, and each
        // level must have exactly one child.
        var server = new { INode = branch["data"][0]["children"].Single()["children"].Single()["iNode"] };
        // The oid is cast to int in SQL so it compares with the integer ids the endpoints return.
        var oid = Convert.ToInt32(await ScalarAsync("postgres", $"select oid::int from pg_database where datname = '{name}'"));

        await post("UpdateMessageServerConfig", new { node = server, checkMessagesInterval = 60, messageLifeTime = 14 });
        var config = JObject.Parse(await post("LoadMessageServerConfig", new { node = server }));
        // The values read back are the updated 60 and 14, not the 30 and 7 used at creation.
        Assert.Equal((60, 14), ((int)config["queryInterval"], (int)config["lifetime"]));
        Assert.Equal([messages], JArray.Parse(await post("SearchMessageServers", new { node })).Values<string>());
        Assert.Equal("true", await post("UpdateLinksMessageServer", new { node = server, dbIds = new[] { oid } }));
        Assert.True((bool)JArray.Parse(await post("GetMessageServerDatabases", new { node, messageServerName = messages })).Single(d => (int)d["id"] == oid)["linked"]);
        var postgres = Convert.ToInt32(await ScalarAsync("postgres", "select oid::int from pg_database where datname = 'postgres'"));
        await post("AttachMessageServer", new { node, messageServerName = messages, dbIds = new[] { postgres } });
        // Two links exist: the test database linked above and the system database just attached.
        Assert.Equal(2L, await ScalarAsync(name, "select count(*) from dbo.message_server_links"));
        await post("DetachMessageServer", new { node = server });
        // Detaching removes every link, and the search then answers the empty JSON array as text.
        Assert.Equal((0L, "[]"), ((long)await ScalarAsync(name, "select count(*) from dbo.message_server_links"), await post("SearchMessageServers", new { node })));

        // The function gives the archive of software objects something to hold.
        await ScalarAsync(name, "create function dbo.f1() returns int language sql as 'select 1'");
        Assert.Equal(name + "_objects", (string)JObject.Parse(await post("GetSoftwareObjects", new { dbSessionKey = (string)branch["dbSessionKey"], dbName = name }))["archiveName"]);
        // The path leaves DbList for the SqlFile controller, and a zip archive's bytes start with
        // "PK".
        Assert.StartsWith("PK", await post("../SqlFile/DownloadSoftwareObjects", new { fileName = name + "_objects" }));
    });

    [Fact]
    public async Task A_database_the_application_reads_is_copied_once_no_copy_of_its_name_exists() => await WithDatabaseAsync(async (name, node, post) =>
    {
        // An empty files map; the target uses the _x suffix so cleanup drops the copy.
        var copy = new { node, dbName = name + "_x", files = new Dictionary<string, string>() };
        // Before the copy, nothing exists under the target name.
        Assert.False((bool)JObject.Parse(await post("CheckFilesExists", new { files = new Dictionary<string, long> { [name + "_x"] = 1 } }))["isFileExist"]);
        await post("ReadDatabaseProperty", new { node });
        Assert.Equal(0, (int)JObject.Parse(await post("CopyDataBase", copy))["errorID"]);
        Assert.True((bool)JObject.Parse(await post("CheckFilesExists", new { files = new Dictionary<string, long> { [name + "_x"] = 1 } }))["isFileExist"]);
    });

    [Fact]
    public async Task A_primary_documents_server_is_made_gets_the_users_and_is_deleted() => await WithDatabaseAsync(async (name, node, post) =>
    {
        // One group row and one user row, so the sync can be checked to keep users only.
        await ScalarAsync(name, "create table dbo.users (link integer primary key, name varchar(250) not null, is_group boolean not null, disabled boolean not null);" +
            "insert into dbo.users values (1, 'admins', true, false), (2, 'ivanov', false, false)");
        await post("CreatePrimaryDocumentsServer", new { node, createConfig = new { mode = 0, primaryDocumentServerName = name + "_x" } });
        Assert.Equal(0, (int)JObject.Parse(await post("SyncUsersPrimaryDocumentServer", new { node }))["errorID"]);
        // Only the non-group row reaches the new server, so string_agg returns that single name.
        Assert.Equal("ivanov", await ScalarAsync(name + "_x", "select string_agg(name, ',') from dbo.users"));

        Assert.Equal(0, (int)JObject.Parse(await post("DeletePrimaryDocumentsServer", new { node }))["errorID"]);
        Assert.Equal(0L, await ScalarAsync("postgres", $"select count(*) from pg_database where datname = '{name}_x'"));
    });

    [Fact]
    public async Task The_common_login_reaches_the_database_the_update_log_is_read_and_a_mail_profile_deleted() => await WithDatabaseAsync(async (name, node, post) =>
    {
        var login = name + "_login";
        Assert.Equal(0, (int)JObject.Parse(await post("SetKsIdAuth", new { node, login, password = "p1" }))["errorID"]);
        // Opening an unpooled connection with the new login and password proves that the role can
        // reach the database.
        await using (var common = new Npgsql.NpgsqlConnection($"Host={Env("PGHOST", "127.0.0.1")};Username={login};Password=p1;Database={name};Pooling=false"))
            await common.OpenAsync();
        // A role belongs to the whole cluster, not to the database, so it is removed by hand. Its
        // connect grant is revoked first because the role cannot be dropped while it still holds a
        // privilege.
        await ScalarAsync("postgres", $"revoke connect on database {name} from {login}; drop role {login}");

        await ScalarAsync(name, "insert into dbo.db_update_log (update_guid, kind, message) values ('g1', 'a', '<done>'), ('g1', 'b', 'b'), ('g2', 'a', 'c');" +
            "insert into dbo.mail_profiles values ('mail1')");
        // Of the three rows, only one matches both mode a and guid g1. Its message comes back
        // HTML-escaped and wrapped in a paragraph.
        Assert.Equal("<p>&lt;done&gt;</p>", (string)JObject.Parse(await post("GetDbUpdateInfo", new { mode = "a", guid = "g1" }))["htmlCode"]);
        var profile = new { node = new { INode = new { Name = "mail1", SqlAdminNodeType = "SqlServerMessageServer" } } };
        // The first delete finds the profile and returns 0. The second, evaluated after it, finds
        // nothing and returns 1.
        Assert.Equal((0, 1), ((int)JObject.Parse(await post("DeleteMailProfile", profile))["errorID"], (int)JObject.Parse(await post("DeleteMailProfile", profile))["errorID"]));
    });

    /// <summary>
    /// A session on the server's system database (PostgreSQL's "postgres") keeps its data source under the key its load
    /// gives; the tree is loaded again by that key, and a key nothing was kept under is an expired session.
    /// </summary>
    [Fact]
    public async Task A_session_on_the_servers_system_database_loads_its_tree_again_by_its_key()
    {
        await using var app = await DbAdminHost.StartAsync(new ConnectionSettings { DataSourceType = DataSourceTypes.PostgreSql, Server = Env("PGHOST", "127.0.0.1"),
            DataBase = "postgres", UserName = Env("PGUSER", "postgres"), Password = Env("PGPASSWORD", "postgres") });
        async Task<HttpResponseMessage> Post(string action, object request) => await app.Client.PostAsync("DbList/" + action,
            new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(request), System.Text.Encoding.UTF8, "application/json"));

        // Load on the system database answers with a non-empty session key.
        var key = (string)JObject.Parse(await (await Post("Load", new { })).Content.ReadAsStringAsync())["key"];
        Assert.False(string.IsNullOrEmpty(key));
        var again = JObject.Parse(await (await Post("LoadByKey", new { key })).Content.ReadAsStringAsync());
        Assert.Contains(again["tree"], n => (string)n["text"] == "postgres");
        // A fresh GUID was never stored as a key, so the host treats it as an expired session and
        // the request fails.
        Assert.False((await Post("LoadByKey", new { key = Guid.NewGuid().ToString() })).IsSuccessStatusCode);
    }
}
