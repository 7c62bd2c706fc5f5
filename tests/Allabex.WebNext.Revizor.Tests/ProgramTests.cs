using System.Diagnostics;
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.DbClient;
using Allabex.DbClient.Configuration;
using Allabex.Services.Common.SslPolicy;
using Allabex.WebNext.Crypto.WebSigner;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

/// <summary>
/// The audit web host as its built program runs it (Program.Main with the appsettings.json beside it,
/// SQL session storage on SQLite in a temp data folder): it serves a core controller and stops with
/// exit code 0 on SIGTERM, and a start failure in Run (the port is taken) exits with code 1.
/// </summary>
public sealed partial class ProgramTests : IDisposable
{
    private readonly string m_dataPath = Path.Combine(Path.GetTempPath(), "revizor_" + Guid.NewGuid().ToString("N"));
    // working directory of the host when set (else its output folder)
    private string m_workingDirectory;

    [DllImport("libc", SetLastError = true)]
    private static extern int kill(int pid, int sig);

    private Process StartHost(int port, params string[] settings)
    {
        Directory.CreateDirectory(m_dataPath);
        // the program's own output folder (same configuration as this test's)
        var configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name;
        var hostDir = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../084_webnextrevizor/bin", configuration, "net10.0"));
        var info = new ProcessStartInfo("dotnet") { WorkingDirectory = m_workingDirectory ?? hostDir, RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (var arg in new[] { Path.Combine(hostDir, "webnext_revizor.dll"), $"--urls=http://127.0.0.1:{port}", "--SystemSettings:AppDataPath=" + m_dataPath }.Concat(settings))
            info.ArgumentList.Add(arg);
        var process = Process.Start(info)!;
        process.OutputDataReceived += (_, _) => { };
        process.ErrorDataReceived += (_, _) => { };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        return process;
    }

    private static int FreePort()
    {
        using var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    [Fact]
    public async Task HostServesCaptchaAndStopsWithZero()
    {
        var port = FreePort();
        using var process = StartHost(port);
        using var client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}") };
        HttpResponseMessage response = null;
        for (var i = 0; i < 120 && response == null && !process.HasExited; i++)
        {
            try { response = await client.PostAsJsonAsync("/Captcha/GetCaptcha", new { Login = "auditor" }); }
            catch (HttpRequestException) { await Task.Delay(500); }
        }

        Assert.Equal(HttpStatusCode.OK, response?.StatusCode);
        Assert.Equal("image/jpg", response.Content.Headers.ContentType?.MediaType);
        Assert.NotEmpty(await response.Content.ReadAsByteArrayAsync());
        kill(process.Id, 15);
        Assert.True(process.WaitForExit(30000));
        Assert.Equal(0, process.ExitCode);
    }

    /// <summary>
    /// Controllers of the core (long tasks, start-up notifications, locale, user avatar: a failed read gives
    /// no avatar) and of the modules written on the web core (EOD export progress, kept in the host's
    /// session storage) answer a client without a session.
    /// </summary>
    [Theory]
    [InlineData("EODExport/GetExportProgress?sessionId=none", null, HttpStatusCode.NoContent, "")]
    [InlineData("startup-notification", null, HttpStatusCode.OK, "[]")]
    [InlineData("LongTask/Polling", "{\"id\":\"t1\"}", HttpStatusCode.OK, "\"polling\":true")]
    [InlineData("Locale/GetSystemLangSetting", null, HttpStatusCode.OK, "ru-RU")]
    [InlineData("UserAvatar/GetUserAvatar", null, HttpStatusCode.OK, "")]
    public async Task HostServesCoreAndModuleControllers(string url, string body, HttpStatusCode status, string content)
    {
        var port = FreePort();
        using var process = StartHost(port);
        using var client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}") };
        HttpResponseMessage response = null;
        for (var i = 0; i < 120 && response == null && !process.HasExited; i++)
        {
            try { response = body == null ? await client.GetAsync(url) : await client.PostAsync(url, new StringContent(body, System.Text.Encoding.UTF8, "application/json")); }
            catch (HttpRequestException) { await Task.Delay(500); }
        }
        kill(process.Id, 15);
        process.WaitForExit(30000);

        Assert.Equal(status, response?.StatusCode);
        Assert.Contains(content, await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task SysCleanerRunsAsBackgroundServiceOfTheHost()
    {
        var server = $"Host={Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1"};Username={Environment.GetEnvironmentVariable("PGUSER") ?? "postgres"};Password={Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres"}";
        var name = "revizor_cleaner_" + Guid.NewGuid().ToString("N");
        async Task<object> Sql(string database, string sql)
        {
            await using var connection = new Npgsql.NpgsqlConnection(server + ";Database=" + database);
            await connection.OpenAsync();
            await using var command = new Npgsql.NpgsqlCommand(sql, connection);
            return await command.ExecuteScalarAsync();
        }
        await Sql("postgres", "create database " + name);
        try
        {
            await Sql(name, "create table sys_log (id int, log_date timestamp); insert into sys_log values (1, now() - interval '40 days'), (2, now())");
            using var process = StartHost(FreePort(), "--SysCleaner:Enabled=true", "--SysCleaner:ConnectionString=" + server + ";Database=" + name,
                "--SysCleaner:Schedule:Interval=1", "--SysCleaner:Tables:0:Table=sys_log", "--SysCleaner:Tables:0:DateColumn=log_date", "--SysCleaner:Tables:0:KeepDays=30");
            for (var i = 0; i < 120 && Convert.ToInt64(await Sql(name, "select count(*) from sys_log")) > 1; i++)
                await Task.Delay(500);
            kill(process.Id, 15);
            process.WaitForExit(30000);

            Assert.Equal(2, await Sql(name, "select id from sys_log"));
        }
        finally
        {
            Npgsql.NpgsqlConnection.ClearAllPools();
            await Sql("postgres", $"drop database if exists {name} with (force)");
        }
    }

    /// <summary>
    /// Runs the host on a new database with the schema of the sign-in and the user settings (045/sql) and a
    /// role that signs in with the password "secret"; gives the act a client (with the host's cookies) and
    /// the role's name.
    /// </summary>
    private Task WithAppDatabase(string seedSql, Func<HttpClient, string, Task> act, params string[] settings) =>
        WithAppDatabase(seedSql, [], act, settings);

    private async Task WithAppDatabase(string seedSql, Npgsql.NpgsqlParameter[] seedParameters, Func<HttpClient, string, Task> act, params string[] settings)
    {
        var host = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1";
        var server = $"Host={host};Username={Environment.GetEnvironmentVariable("PGUSER") ?? "postgres"};Password={Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres"}";
        var name = "revizor_app_" + Guid.NewGuid().ToString("N");
        async Task Sql(string database, string sql, params Npgsql.NpgsqlParameter[] parameters)
        {
            await using var connection = new Npgsql.NpgsqlConnection(server + ";Database=" + database);
            await connection.OpenAsync();
            await using var command = new Npgsql.NpgsqlCommand(sql, connection);
            command.Parameters.AddRange(parameters);
            await command.ExecuteNonQueryAsync();
        }
        await Sql("postgres", $"create database {name}; create role {name} login password 'secret'");
        try
        {
            var sql = Path.Combine(AppContext.BaseDirectory, "../../../../../045_AllabexWebNextCore/sql/");
            await Sql(name, File.ReadAllText(sql + "login.sql") + ";" + File.ReadAllText(sql + "user_settings.sql")
                + "; insert into dbo.sys_users (login, full_name) values (@login, 'Ревизоров'); insert into dbo.sys_project_class values (7, 'Ревизор', '3.2.1', '3.2', '3.2');" + seedSql,
                seedParameters.Append(new Npgsql.NpgsqlParameter("login", name)).ToArray());
            var port = FreePort();
            using var process = StartHost(port, settings.Select(s => s.Replace("{db}", name)).Append($"--ConnectionProfiles:main=DataSourceType=PostgreSql;Host={host};Database={name}").ToArray());
            using var client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}") };
            for (var i = 0; i < 120 && !process.HasExited; i++)
            {
                try { await client.GetAsync("usersession"); break; }
                catch (HttpRequestException) { await Task.Delay(500); }
            }
            try { await act(client, name); }
            finally
            {
                kill(process.Id, 15);
                process.WaitForExit(30000);
            }
        }
        finally
        {
            Npgsql.NpgsqlConnection.ClearAllPools();
            await Sql("postgres", $"drop database if exists {name} with (force); drop role if exists {name}");
        }
    }

    /// <summary>
    /// Sign-in by password (the database role's own): a wrong password gets the sign-in's refusal and no
    /// session; the right one a session the core's user session controller reads, kept in the storage the
    /// SessionStorage setting picks: SQLite ("sql"), the process memory ("nosql" with an empty NoSqlCache)
    /// or Redis ("nosql", a redis-server started for the test).
    /// </summary>
    [Theory]
    [InlineData("sql", false)]
    [InlineData("nosql", false)]
    [InlineData("nosql", true)]
    public async Task PasswordSignInOpensTheUserSession(string storage, bool redis)
    {
        var redisPort = FreePort();
        using var redisServer = redis ? Process.Start("redis-server", $"--port {redisPort} --bind 127.0.0.1 --save \"\" --appendonly no") : null;
        try
        {
            await WithAppDatabase("", async (client, name) =>
            {
                var refused = await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "wrong", profile = "main" });
                var anonymous = await client.GetStringAsync("usersession");
                var signedIn = await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
                var session = await client.GetStringAsync("usersession");

                Assert.Equal("{\"connectionResult\":3,\"message\":\"Неверное имя пользователя или пароль.\"}", await refused.Content.ReadAsStringAsync());
                Assert.Contains("\"isAuthorized\":false", anonymous);
                Assert.Contains("\"connectionResult\":0", await signedIn.Content.ReadAsStringAsync());
                Assert.Contains($"\"login\":\"{name}\"", session);
                Assert.Contains("\"isAuthorized\":true", session);
                Assert.Equal(storage == "sql", File.Exists(Path.Combine(m_dataPath, "users_core.db3")));
            }, "--SystemSettings:SessionStorage=" + storage, "--SystemSettings:NoSqlCache=" + (redis ? $"redis:127.0.0.1:{redisPort}" : ""));
        }
        finally
        {
            redisServer?.Kill();
        }
    }

    /// <summary>
    /// The signed-in user's settings of an object: read with the defaults, a value saved, read back as the
    /// user's own, and a value of the wrong kind refused by the check.
    /// </summary>
    [Fact]
    public Task UserSettingsAreReadSavedAndChecked() => WithAppDatabase(
        "insert into dbo.sys_obj_props values ('ACT', 'PAGE_SIZE', 'Строк на странице', 'INT', '50', 1)", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var before = await (await client.PostAsJsonAsync("UserSettings-GetSettings", new { objCode = "ACT" })).Content.ReadAsStringAsync();
        await client.PostAsJsonAsync("UserSettings-Save", new { objCode = "ACT", propsList = new[] { new { Code = "PAGE_SIZE", Value = "100" } } });
        var after = await (await client.PostAsJsonAsync("UserSettings-GetSettings", new { objCode = "ACT" })).Content.ReadAsStringAsync();
        var check = await (await client.PostAsJsonAsync("UserSettings-CheckSetting", new { objCode = "ACT", propCode = "PAGE_SIZE", value = "сто" })).Content.ReadAsStringAsync();

        Assert.Contains("\"code\":\"PAGE_SIZE\",\"name\":\"Строк на странице\",\"value\":\"50\"", before);
        Assert.Contains("\"value\":\"100\"", after);
        Assert.Contains("\"isValid\":false", check);
    });

    /// <summary>
    /// The core's selection of records for a document (BindDs, dbo.bind_ds of the user's database) answers
    /// the signed-in user through the host.
    /// </summary>
    [Fact]
    public Task BindDsSelectsRecordsOnTheSessionDatabase() => WithAppDatabase(
        "create function dbo.bind_ds(v__cDocCode text, v__cMode text) returns table (doc text) language sql as $$ select v__cDocCode || ':' || v__cMode $$", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var answer = await client.PostAsJsonAsync("BindDs/Get", new { identifier = new { FilterData = new { DocCode = "PAY" }, Mode = "M" } });

        Assert.Contains("PAY:M", await answer.Content.ReadAsStringAsync());
    });

    /// <summary>
    /// The exchange on the signed-in user's database (047's schema): documents exported to files under
    /// the host's EOD:Root, and the import protocol of an object read from the user's session database.
    /// </summary>
    [Fact]
    public Task EodExportsAndReadsImportSettingsOfTheSessionDatabase() => WithAppDatabase(
        File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../047_AllabexWebNextEOD/sql/eod.sql"))
        + "; insert into dbo.eod_protocols values ('EXP', 'PAY', 1, 'Выгрузка', '{link}.xml', null, null, false, null), ('IMP', 'PAY', 2, 'Загрузка', null, '*.xml', null, false, null);"
        + " insert into dbo.eod_documents values ('PAY', '101', '<pay n=\"101\"/>'); grant select, insert, update on all tables in schema dbo to public", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var exported = await client.PostAsync("EODExport/ExportDocuments", new StringContent(
            "{\"exportDocumentObjects\":[{\"ObjectCode\":\"PAY\",\"Links\":[\"101\"]}],\"eodId\":\"e1\",\"target\":0}", System.Text.Encoding.UTF8, "application/json"));
        var protocol = await client.GetStringAsync("EODImport/GetImportProtocolCode?objCode=PAY");

        Assert.Equal(HttpStatusCode.OK, exported.StatusCode);
        Assert.Equal("<pay n=\"101\"/>", File.ReadAllText(Directory.GetFiles(Path.Combine(m_dataPath, "eod", "Unload"), "101.xml", SearchOption.AllDirectories).Single()));
        Assert.Equal("IMP", protocol);
    }, "--EOD:Root=" + Path.Combine(m_dataPath, "eod"));

    /// <summary>
    /// A plain document (046) of the signed-in user's database prepared for the signer, signed with the
    /// user's key at the signing server (DSS stand-in, set up in the database's settings) and its
    /// signature saved with the document; the signature checks as valid for the signed text only (046's
    /// CheckDataSign at the signature-check service of the database's settings, the DSS stand-in).
    /// </summary>
    [Fact]
    public async Task PlainDocumentIsSignedAtDssAndTheSignatureSavedAndChecked()
    {
        await using var dss = DssServerStub.DssServer.Create(["--Users", "ivanov:secret", "--Client", "webnext:s1"]);
        dss.Urls.Add("http://127.0.0.1:0");
        await dss.StartAsync();
        var url = dss.Urls.First();
        await WithAppDatabase(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../046_AllabexWebNext/sql/sign.sql"))
            + "; select dbo.set_val('NASTR_DSS_AUTH_URL', 'CHAR_VALUE', @url || '/oauth/token'); select dbo.set_val('NASTR_DSS_SIGN_URL', 'CHAR_VALUE', @url || '/api');"
            + " select dbo.set_val('NASTR_DSS_CLIENT_ID', 'CHAR_VALUE', 'webnext'); select dbo.set_val('NASTR_DSS_CLIENT_SECRET', 'CHAR_VALUE', 's1');"
            + " select dbo.set_val('NASTR_SERVICE_EDS', 'CHAR_VALUE', @url); insert into dbo.sign_documents values ('PAY', '102', 'Платеж 102', null, false, null);"
            + " grant select, insert on all tables in schema dbo to public; grant usage on all sequences in schema dbo to public", [new Npgsql.NpgsqlParameter("url", url)], async (client, name) =>
        {
            await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
            var prepared = await (await client.PostAsJsonAsync("SignPlainDocWithImages/PrepareDataForShowAndHash", new { objCode = "PAY", data = new { data = new[] { new { Link = "102" } } } })).Content.ReadAsStringAsync();
            var data = System.Text.Json.Nodes.JsonNode.Parse(prepared)!["data"]!["data"]![0]!["data"]!.GetValue<string>();
            var auth = await (await client.PostAsJsonAsync("SignPlainDocWithImages/DssAuth", new { user = "ivanov", password = "secret" })).Content.ReadAsStringAsync();
            var signature = await (await client.PostAsJsonAsync("SignPlainDocWithImages/DssSign", new { user = "ivanov", data, signParams = new { CertInclude = 2 } })).Content.ReadAsStringAsync();
            var saved = await (await client.PostAsJsonAsync("SignPlainDocWithImages/SaveSignaturesToDb", new { objCode = "PAY", data = new[] { new { Link = "102", Data = data, Signature = signature } } })).Content.ReadAsStringAsync();

            Assert.Equal(("Платеж 102", "true"), (System.Text.Encoding.GetEncoding(1251).GetString(Convert.FromBase64String(data)), auth));
            Assert.Contains("\"result\":0", saved);
            Assert.Contains("102: подпись сохранена", saved);
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.AuthorizationAccountLogin = name;
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.AuthorizationAccountPassword = "secret";
            var db = new ConnectionSettings { DataSourceType = DataSourceTypes.PostgreSql, Server = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1", DataBase = name };
            async Task<string> Check(string text) => (await CheckDataSign.CheckDataSignAsync(new SettingsAdapter(new AdapterContext(new DataSource(db), new DbAccessProvider())), new LocalDomainProxy(),
                new SqlClientSettings(db), new Dictionary<string, string> { ["data"] = text, ["signature"] = signature, ["codePage"] = "1251" }, new ServerCertificateValidator()))["IsValid"];
            Assert.Equal(("True", "False"), (await Check(data), await Check(data + "A")));
        });
    }

    /// <summary>
    /// An XML document (046's SignXmlDoc) of the signed-in user's database: its SignedInfo is built on the
    /// signer's hash of the document, signed (a key of the test's) and saved with the document.
    /// </summary>
    [Fact]
    public Task XmlDocumentIsSignedByItsSignedInfo() => WithAppDatabase(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../046_AllabexWebNext/sql/sign.sql"))
        + "; insert into dbo.sign_documents values ('PAY', '101', '<doc id=\"101\"><sum>100</sum></doc>', 'Платеж 101', true, null);"
        + " grant select, insert on all tables in schema dbo to public; grant usage on all sequences in schema dbo to public", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        async Task<JsonNode> Post(string url, object body) => JsonNode.Parse(await (await client.PostAsJsonAsync(url, body)).Content.ReadAsStringAsync())!;
        var item = (await Post("SignXmlDoc/Start", new { objCode = "PAY", links = new[] { "101" }, settings = new { ObjCode = "PAY" } }))["data"]![0]!;
        var hash = Convert.ToBase64String(SHA256.HashData(Convert.FromBase64String(item["data"]!.GetValue<string>())));
        item["hash"] = hash;
        item["certificate"] = new JsonObject { ["pubkeyalgoid"] = "1.2.840.10045.2.1" };
        item = (await Post("SignXmlDoc/PutHashToSignedInfo", new { objCode = "PAY", data = new[] { item } }))["data"]!["data"]![0]!;
        var signedInfo = Convert.FromBase64String(item["data"]!.GetValue<string>());
        using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        item["signature"] = Convert.ToBase64String(key.SignData(signedInfo, HashAlgorithmName.SHA256));
        var saved = await Post("SignXmlDoc/SaveSignaturesToDb", new { objCode = "PAY", data = new[] { item } });

        Assert.Contains($"<ds:DigestValue>{hash}</ds:DigestValue>", System.Text.Encoding.UTF8.GetString(signedInfo));
        Assert.Equal(0, saved["result"]!.GetValue<int>());
    });

    /// <summary>
    /// A file attached to a plain document is hashed (046's DownloadHash) through the session's file loader
    /// (the gRPC storage of the section "ImagesSettings", the storage stand-in); a file the storage lacks marks its item
    /// only (088's ImagesListProvider went on to download it and the storage's refusal failed the whole request).
    /// </summary>
    [Fact]
    public async Task AttachedFileIsHashedThroughTheSessionFileLoader()
    {
        var root = Path.Combine(m_dataPath, "storage");
        var (storage, address) = await StorageServiceStub.StorageServer.StartAsync(root, "Bearer t");
        await using var _ = storage;
        var id = Guid.NewGuid().ToString("N");
        File.WriteAllText(Path.Combine(root, id + ".data"), "%PDF-103");
        File.WriteAllText(Path.Combine(root, id + ".json"), $"{{\"Name\":\"103.pdf\",\"Size\":8,\"HashFunction\":\"MD5\",\"Hash\":\"{Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData("%PDF-103"u8.ToArray()))}\"}}");
        await WithAppDatabase("", async (client, name) =>
        {
            await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
            var hashed = System.Text.Json.Nodes.JsonNode.Parse(await (await client.PostAsJsonAsync("SignPlainDocWithImages/DownloadHash", new
            {
                hashAlgOid = "2.16.840.1.101.3.4.2.1",
                data = new[] { new { Link = "103", IsOD = true, Data = id }, new { Link = "104", IsOD = true, Data = "missing" } }
            })).Content.ReadAsStringAsync())!;

            Assert.Equal((Convert.ToBase64String(System.Security.Cryptography.SHA256.HashData("%PDF-103"u8.ToArray())), "103.pdf"), (hashed[0]!["data"]!.GetValue<string>(), hashed[0]!["file"]!.GetValue<string>()));
            Assert.Equal("Нет данных для подписи", hashed[1]!["error"]!.GetValue<string>());
        }, "--ImagesSettings:StorageAddress=" + address, "--ImagesSettings:Schema=Bearer", "--ImagesSettings:AccessToken=t",
            "--ImagesSettings:PrimaryImagesDirectoryPath=" + Path.Combine(m_dataPath, "images"));
    }

    /// <summary>
    /// A tree (051's PrintTree) is printed for a password session with the chosen nodes and their parents,
    /// from its template kept in the session's database, into the user's report folder.
    /// </summary>
    [Fact]
    public Task TreeIsPrintedForThePasswordSession()
    {
        var sql = Path.Combine(AppContext.BaseDirectory, "../../../../../051_AllabexWebNextReports/sql/");
        return WithAppDatabase(File.ReadAllText(sql + "print_templates.sql") + ";" + File.ReadAllText(sql + "reports.sql")
            + "; insert into print_template_files values ('rep_relation.xlt', convert_to('{first}\n[data]\n{pos}:{name}\n[/data]\n', 'UTF8')); grant select on all tables in schema public to public", async (client, name) =>
        {
            await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
            var nodes = new object[] { new { Link = "1", Name = "Договор", Mark = "0" }, new { Link = "2", SelfLink = "1", Name = "Акт", Mark = "1" }, new { Link = "3", Name = "Счет", Mark = "0" } };
            var response = await (await client.PostAsJsonAsync("PrintTree/PrintTree", new { reportTemplateArgs = new { ObjCode = "DOC_RELATION" }, values = new[] { new[] { "2" } }, nodes, title = "Связи" })).Content.ReadAsStringAsync();
            var file = System.Text.Json.Nodes.JsonNode.Parse(response)!["result"]![0]!.GetValue<string>();

            Assert.Equal("Связи\n0:Договор\n1:Акт\n", File.ReadAllText(Directory.GetFiles(m_dataPath, Path.GetFileName(file), SearchOption.AllDirectories).Single()));
        });
    }

    /// <summary>
    /// The users' list (045's UsersListController on the session's database, 050's SQLite list cache):
    /// opened into the cache, a page read, closed (the cache dropped: a page of it gets the list's own
    /// error); opened again with a record checked on the client;
    /// the administrators' list is refused to a user who is not the general administrator. The
    /// host runs in a new working directory: the cache makes its ./temp/db there itself.
    /// </summary>
    [Fact]
    public async Task UsersListIsCachedPagedAndDropped()
    {
        m_workingDirectory = Directory.CreateDirectory(Path.Combine(m_dataPath, "cwd")).FullName;
        await WithAppDatabase(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../045_AllabexWebNextCore/sql/users_list.sql"))
            + "; insert into dbo.users values (1, null, 'Ревизоры', true, false), (2, 1, 'Иванов', false, false), (3, 1, 'Петров', false, false)", async (client, name) =>
        {
            await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
            var opened = System.Text.Json.Nodes.JsonNode.Parse(await (await client.PostAsJsonAsync("Init", new { identifier = new { Mode = "Full" } })).Content.ReadAsStringAsync())!;
            var cache = opened["idCache"]!.GetValue<string>();
            var page = await (await client.PostAsJsonAsync("UsersList/Load", new { cache, start = 1, limit = 2 })).Content.ReadAsStringAsync();
            var cleaned = await (await client.PostAsJsonAsync("UsersList/Clean", new { cache })).Content.ReadAsStringAsync();
            var gone = await (await client.PostAsJsonAsync("UsersList/Load", new { cache, start = 0, limit = 2 })).Content.ReadAsStringAsync();
            var admins = await client.PostAsJsonAsync("Init", new { identifier = new { Mode = "GEN_ADMINS" } });
            var reopened = System.Text.Json.Nodes.JsonNode.Parse(await (await client.PostAsJsonAsync("Init", new { identifier = new { Mode = "Full" },
                checkedOnClient = "[{\"link\":3}]" })).Content.ReadAsStringAsync())!;
            var marked = await (await client.PostAsJsonAsync("UsersList/Load", new { cache = reopened["idCache"]!.GetValue<string>(), start = 0, limit = 5 })).Content.ReadAsStringAsync();

            Assert.Equal(3, opened["totalCount"]!.GetValue<int>());
            Assert.Contains("\"total\":3,\"rows\":[{\"__ID\":2,\"link\":2,\"link_self\":1,\"name\":\"Иванов\"", page);
            Assert.Contains("Петров", page);
            Assert.Equal("0", cleaned);
            Assert.Contains("Изменилось состояние кеша списка", gone);
            Assert.Equal(HttpStatusCode.Unauthorized, admins.StatusCode);
            Assert.Contains("\"summaryData\":{\"checked\":1},\"total\":3", marked);
            Assert.Contains("\"link\":3,\"link_self\":1,\"name\":\"Петров\",\"is_group\":0,\"checked\":1", marked);
        }, "--ListCache:SqlCache=DataSourceType=SQLite;Data Source=" + Path.Combine(m_dataPath, "listcache.db3"));
        Assert.True(Directory.Exists(Path.Combine(m_workingDirectory, "temp", "db")));
    }

    /// <summary>
    /// The toolbar of an object through the web core's schema provider: the buttons shown always and those
    /// of the local dictionary's flag, which the controller adds when the client asks for it; others stay hidden.
    /// </summary>
    [Fact]
    public Task ToolbarOfAnObjectIsServedThroughTheSchemaProvider() => WithAppDatabase(
        File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../087_AllabexCore/sql/toolbar.sql"))
        + "; insert into dbo.toolbar_buttons (obj_code, code, parent_code, name, visible_flag, orders) values ('DOCS', 'add', null, 'Добавить', 0, 1),"
        + " ('DOCS', 'dict', null, 'Справочник', 32, 2), ('DOCS', 'sign', null, 'Подписать', 4, 3); grant select on dbo.toolbar_buttons to public", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var toolbar = await client.PostAsJsonAsync("Toolbar/LoadOutcome", new { identifier = new { ObjectCode = "DOCS", Visible = 0, UseLocalDict = true } });
        var text = await toolbar.Content.ReadAsStringAsync();

        Assert.Equal(HttpStatusCode.OK, toolbar.StatusCode);
        Assert.Contains("Добавить", text);
        Assert.Contains("Справочник", text);
        Assert.DoesNotContain("Подписать", text);
    });

    /// <summary>
    /// A dictionary with an object code (its settings and close code from the object registry through the web core's
    /// schema provider, its rows from the object's list procedure) opened into the list cache, paged and closed;
    /// the cache on SQLite, or on PostgreSQL (a cache database of its own from 050/sql; the registry's close code, upper-cased
    /// by the list provider, matches the list's lower-case columns).
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task DictionaryOfAnObjectIsCachedPagedAndClosed(bool postgres)
    {
        var server = $"Host={Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1"};Username={Environment.GetEnvironmentVariable("PGUSER") ?? "postgres"};Password={Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres"}";
        var cacheDb = "revizor_cache_" + Guid.NewGuid().ToString("N");
        async Task Sql(string database, string sql)
        {
            await using var connection = new Npgsql.NpgsqlConnection(server + ";Database=" + database);
            await connection.OpenAsync();
            await new Npgsql.NpgsqlCommand(sql, connection).ExecuteNonQueryAsync();
        }
        if (postgres)
        {
            await Sql("postgres", "create database " + cacheDb);
            await Sql(cacheDb, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../050_AllabexWebNextListCache/sql/listcache.sql")));
        }
        var temp = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../084_webnextrevizor/bin", new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name, "net10.0", "temp"));
        var made = !Directory.Exists(temp);
        var before = Directory.CreateDirectory(Path.Combine(temp, "db")).GetFiles().Select(file => file.FullName).ToArray();
        try
        {
            await WithAppDatabase(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../087_AllabexCore/sql/objects.sql"))
                + "; create function dbo.cities_list() returns table (link integer, name text) language sql as $$ values (1, 'Тверь'), (2, 'Псков'), (3, 'Рязань') $$;"
                + " insert into dbo.sys_objects (obj_code, title, close_code, list_proc) values ('CITIES', 'Города', 'link', 'dbo.cities_list');"
                + " grant select on all tables in schema dbo to public", async (client, name) =>
            {
                await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
                var opened = System.Text.Json.Nodes.JsonNode.Parse(await (await client.PostAsJsonAsync("BPMSDictionary/Init", new { identifier = new { ObjectCode = "CITIES" } })).Content.ReadAsStringAsync())!;
                var page = await (await client.PostAsJsonAsync("BPMSDictionary/Load", new { cache = opened["idCache"]!.GetValue<string>(), start = 1, limit = 2 })).Content.ReadAsStringAsync();
                var closed = await (await client.PostAsJsonAsync("BPMSDictionary/Clean", new { cache = opened["idCache"]!.GetValue<string>() })).Content.ReadAsStringAsync();

                Assert.Equal(3, opened["totalCount"]!.GetValue<int>());
                Assert.Contains("\"total\":3", page);
                Assert.Contains("Псков", page);
                Assert.DoesNotContain("Тверь", page);
                Assert.Equal("0", closed);
            }, "--ListCache:SqlCache=" + (postgres ? $"DataSourceType=PostgreSQL;{server};Database={cacheDb}" : "DataSourceType=SQLite;Data Source=" + Path.Combine(m_dataPath, "listcache.db3")));
        }
        finally
        {
            if (postgres)
            {
                Npgsql.NpgsqlConnection.ClearAllPools();
                await Sql("postgres", $"drop database if exists {cacheDb} with (force)");
            }
            foreach (var file in Directory.GetFiles(Path.Combine(temp, "db")).Except(before))
                File.Delete(file);
            if (made)
                Directory.Delete(temp, true);
        }
    }

    private static string CoreSql(string name) => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../045_AllabexWebNextCore/sql/", name));

    /// <summary>
    /// The recycle bin (045/sql/recycler.sql): a document restored leaves the bin, one removed leaves it for
    /// good; a document the bin does not hold is told of with the result 1.
    /// </summary>
    [Fact]
    public Task RecycledDocumentsAreRestoredAndRemoved() => WithAppDatabase(CoreSql("recycler.sql")
        + "; insert into dbo.recycler (obj_code, link, name) values ('PAY', '1', 'Платеж 1'), ('PAY', '2', 'Платеж 2')", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var restored = await (await client.PostAsJsonAsync("Recycler/RestoreDoc", new { values = new[] { new[] { "PAY", "1" } } })).Content.ReadAsStringAsync();
        var removed = await (await client.PostAsJsonAsync("Recycler/RemoveDoc", new { values = new[] { new[] { "PAY", "2" }, new[] { "PAY", "1" } } })).Content.ReadAsStringAsync();

        Assert.Contains("\"htmlBody\":\"<p>Документ &quot;Платеж 1&quot; восстановлен</p>\"", restored);
        Assert.Contains("\"result\":0", restored);
        Assert.Contains("Документ &quot;Платеж 2&quot; удален</p><p>Документ 1 не найден в корзине", removed);
        Assert.Contains("\"result\":1", removed);
    });

    /// <summary>
    /// A workplace profile (ARM, 045/sql/arms.sql) is made of the name given, with a code of its own and its link.
    /// </summary>
    [Fact]
    public Task ArmIsCreated() => WithAppDatabase(CoreSql("arms.sql"), async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var created = JsonNode.Parse(await (await client.PostAsync("Arms/CreateArm?name=Кассир", null)).Content.ReadAsStringAsync())![0]!;

        Assert.Equal(("1", "Кассир"), (created["link"]!.GetValue<string>(), created["name"]!.GetValue<string>()));
        Assert.StartsWith("ARM_", created["code"]!.GetValue<string>());
    });

    /// <summary>
    /// Documents copied to drafts (045/sql/drafts.sql): a new draft each, told of in the result with the drafts' links.
    /// </summary>
    [Fact]
    public Task DocumentsAreCopiedToDrafts() => WithAppDatabase(CoreSql("drafts.sql"), async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var copied = await (await client.PostAsJsonAsync("ServiceDocument/BatchCopyToDraft", new { objCode = "PAY", links = new[] { "7", "8" } })).Content.ReadAsStringAsync();

        Assert.Contains("<p>Документ 7 скопирован в черновик 1</p><p>Документ 8 скопирован в черновик 2</p>", copied);
        Assert.Contains("\"data\":[\"1\",\"2\"]", copied);
    });

    /// <summary>
    /// The events log (045/sql/events_log.sql): the events of a document, of the event object asked for only;
    /// the protocol of a group event is that of its events.
    /// </summary>
    [Fact]
    public Task EventsOfADocumentAndOfAGroupAreShown() => WithAppDatabase(CoreSql("events_log.sql")
        + "; insert into dbo.events_log (event_name, obj_code, doc_link, event_object, protocol) values ('Группа', null, null, null, null),"
        + " ('Изменение', 'PAY', '5', 'SUM', 'сумма 10'), ('Подпись', 'PAY', '5', 'SIGN', 'подписан'); update dbo.events_log set group_link = 1 where link > 1", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var document = await (await client.PostAsJsonAsync("EventsLog/DetailDocumentEvents", new { objCode = "PAY", link = "5", eventsObject = "SUM" })).Content.ReadAsStringAsync();
        var group = await (await client.PostAsJsonAsync("EventsLog/DetailEvents", new { objCode = "PAY", link = "2", value = "1" })).Content.ReadAsStringAsync();

        Assert.Contains("<td>Изменение</td>", document);
        Assert.DoesNotContain("Подпись", document);
        Assert.Contains("<td>сумма 10</td>", group);
        Assert.Contains("<td>подписан</td>", group);
    });

    /// <summary>
    /// The source of a combo box (045/sql/combo_source.sql): the items of the field for the value they depend on.
    /// </summary>
    [Fact]
    public Task ComboSourceGivesTheItemsOfTheDependentValue() => WithAppDatabase(CoreSql("combo_source.sql")
        + "; insert into dbo.combo_sources (doc_code, field_name, depends_on, value, text) values ('PAY', 'city', 'RU', '1', 'Тверь'), ('PAY', 'city', 'BY', '2', 'Минск')", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var items = await (await client.PostAsJsonAsync("SetComboSource/GetComboSource", new { setComboSourceIdentifier = new { DocCode = "PAY", FieldName = "city", Value = "RU" } })).Content.ReadAsStringAsync();

        Assert.Contains("Тверь", items);
        Assert.DoesNotContain("Минск", items);
    });

    /// <summary>
    /// The access to the buttons of an object's toolbar (087/sql/toolbar_access.sql, the web's saving by code from
    /// 045/sql/toolbar_access_web.sql) for the general administrator: a button given is saved for the user and shown
    /// checked; a user who is not the general administrator is refused.
    /// </summary>
    [Fact]
    public Task ToolbarAccessIsSavedAndShownToTheGeneralAdministrator()
    {
        var sql = Path.Combine(AppContext.BaseDirectory, "../../../../../087_AllabexCore/sql/");
        return WithAppDatabase(File.ReadAllText(sql + "toolbar.sql") + ";" + File.ReadAllText(sql + "toolbar_access.sql") + ";" + CoreSql("toolbar_access_web.sql")
            + "; insert into dbo.toolbar_buttons (obj_code, code, name, orders) values ('DOC', 'ADD', 'Добавить', 0), ('DOC', 'DEL', 'Удалить', 1)", async (client, name) =>
        {
            await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
            var refused = await client.PostAsJsonAsync("ToolbarAccess/LoadOutcome", new { identifier = new { User = 7, ObjectCode = "DOC" } });
            await using (var connection = new Npgsql.NpgsqlConnection($"Host={Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1"};Username={Environment.GetEnvironmentVariable("PGUSER") ?? "postgres"};Password={Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres"};Database={name}"))
            {
                await connection.OpenAsync();
                await new Npgsql.NpgsqlCommand("update dbo.sys_users set is_general_admin = true", connection).ExecuteNonQueryAsync();
            }
            await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
            await client.PostAsJsonAsync("ToolbarAccess/Save", new { uid = 7, data = new[] { new { Code = "DEL", Checked = true } } });
            var tree = JsonNode.Parse(await (await client.PostAsJsonAsync("ToolbarAccess/LoadOutcome", new { identifier = new { User = 7, ObjectCode = "DOC" } })).Content.ReadAsStringAsync())!;

            Assert.NotEqual(HttpStatusCode.OK, refused.StatusCode);
            Assert.Equal(("ADD", false), (tree[0]!["code"]!.GetValue<string>(), tree[0]!["checked"]!.GetValue<bool>()));
            Assert.Equal(("DEL", true), (tree[1]!["code"]!.GetValue<string>(), tree[1]!["checked"]!.GetValue<bool>()));
        });
    }

    /// <summary>
    /// Analytic signs of documents (045/sql/analytic_signs.sql): given to two documents, one taken from one of them (mode 2),
    /// then counted over both.
    /// </summary>
    [Fact]
    public Task AnalyticSignsAreSetTakenAndCounted() => WithAppDatabase(CoreSql("analytic_signs.sql")
        + "; insert into dbo.analytic_signs (obj_code, code, name, orders) values ('PAY', 'A', 'Срочный', 1), ('PAY', 'B', 'Проверен', 2)", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var set = await (await client.PostAsJsonAsync("AnalyticSign/SetAnalitic", new { objCode = "PAY", links = new[] { "1", "2" }, mode = 0, signs = new[] { "A", "B" }, note = "н" })).Content.ReadAsStringAsync();
        await client.PostAsJsonAsync("AnalyticSign/SetAnalitic", new { objCode = "PAY", links = new[] { "2" }, mode = 2, signs = new[] { "B" } });
        var signs = JsonNode.Parse(await client.GetStringAsync("AnalyticSign/GetAnalitics?identifier.ObjectCode=PAY&identifier.Links[0]=1&identifier.Links[1]=2"))!["data"]!["table1"]!;

        Assert.Contains("\"count\":2", set);
        Assert.Equal(("A", 2), (signs[0]!["code"]!.GetValue<string>(), signs[0]!["docs"]!.GetValue<int>()));
        Assert.Equal(("B", 1), (signs[1]!["code"]!.GetValue<string>(), signs[1]!["docs"]!.GetValue<int>()));
    });

    /// <summary>
    /// Agreement registry applications (045/sql/agreement_registry_apps.sql): an application's file path is set; an
    /// unknown application gives 1.
    /// </summary>
    [Fact]
    public Task AgreementRegistryAppFilePathIsUpdated() => WithAppDatabase(CoreSql("agreement_registry_apps.sql")
        + "; insert into dbo.agreement_registry_apps (name) values ('Заявка')", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var set = JsonNode.Parse(await (await client.PostAsJsonAsync("AgreementRegistryApps/UpdateFilePath", new { Link = 1, FilePath = "apps/1.pdf" })).Content.ReadAsStringAsync())!;
        var unknown = JsonNode.Parse(await (await client.PostAsJsonAsync("AgreementRegistryApps/UpdateFilePath", new { Link = 9, FilePath = "apps/9.pdf" })).Content.ReadAsStringAsync())!;

        Assert.Equal((0, 1), (set["result"]!.GetValue<int>(), unknown["result"]!.GetValue<int>()));
    });

    /// <summary>
    /// The control panel (CPanel): a wrong password is refused; the administrator's login and password of
    /// SystemSettings:Settings from an allowed address open it, and it shows the platform settings of the configuration.
    /// </summary>
    [Fact]
    public Task ControlPanelSignsInTheAdministratorAndShowsTheSettings() => WithAppDatabase("", async (client, name) =>
    {
        var refused = await (await client.PostAsJsonAsync("CPanel/FormAdminCPLogin", new { login = "admin", password = "wrong" })).Content.ReadAsStringAsync();
        var closed = await client.GetAsync("CPanel/GetAppConfig");
        var signedIn = await (await client.PostAsJsonAsync("CPanel/FormAdminCPLogin", new { login = "admin", password = "cp-secret" })).Content.ReadAsStringAsync();
        var config = JsonNode.Parse(await client.GetStringAsync("CPanel/GetAppConfig"))!;

        Assert.Contains("Неверный логин или пароль.", refused);
        Assert.NotEqual(HttpStatusCode.OK, closed.StatusCode);
        Assert.Contains("\"success\":true", signedIn);
        Assert.Contains(config["data"]!.AsArray(), setting => setting!["key"]!.GetValue<string>() == "SessionStorage");
    }, "--SystemSettings:Settings:AdminCPLogin=admin", "--SystemSettings:Settings:AdminCPPassword=cp-secret", "--SystemSettings:Settings:AdminCPAllowedIP=127.0.0.1");

    /// <summary>
    /// The news shown before sign-in (News/GetNews) come from the news service of the settings.
    /// </summary>
    [Fact]
    public async Task NewsBeforeSignInComeFromTheNewsService()
    {
        await using var service = Microsoft.AspNetCore.Builder.WebApplication.CreateBuilder(new[] { "--urls=http://127.0.0.1:0" }).Build();
        Microsoft.AspNetCore.Builder.EndpointRouteBuilderExtensions.MapGet(service, "/news/api/events", () => new[] { new { Id = 1, Name = "Version 3.2" } });
        await service.StartAsync();

        await WithAppDatabase("", async (client, _) =>
        {
            var news = await client.GetStringAsync("News/GetNews");

            Assert.Contains("\"success\":true", news);
            Assert.Contains("Version 3.2", news);
        }, "--NewsService:Url=" + service.Urls.First() + "/news/");
        await service.StopAsync();
    }

    /// <summary>
    /// The search of documents (045/sql/doc_filter.sql): the form's rows of an object, and the text of the conditions
    /// filled in (a row left empty gives no line).
    /// </summary>
    [Fact]
    public Task DocumentSearchGivesItsFieldsAndTheConditionText() => WithAppDatabase(CoreSql("doc_filter.sql")
        + "; insert into dbo.doc_filter_fields (obj_code, record, name, type, oper, orders) values ('PAY', 'num', 'Номер', 'C', null, 1), ('PAY', 'sum', 'Сумма', 'N', '>', 2)", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var form = JsonNode.Parse(await (await client.PostAsJsonAsync("FindDocument/GetData", new { identifier = new { ObjectCode = "PAY" } })).Content.ReadAsStringAsync())!["data"]!["table1"]!;
        var text = await (await client.PostAsJsonAsync("FindDocument/FilterText", new { identifier = new { ObjectCode = "PAY", Conditions = new[]
        {
            new { name = "Номер", oper = (string)null, text = "15" }, new { name = "Сумма", oper = ">", text = "100" }, new { name = "Дата", oper = "=", text = "" }
        } } })).Content.ReadAsStringAsync();

        Assert.Equal(("Номер", "N"), (form[0]!["name"]!.GetValue<string>(), form[1]!["type"]!.GetValue<string>()));
        Assert.Equal("[\"Номер = 15\",\"Сумма > 100\"]", text);
    });

    [Fact]
    public void TakenPortFailsTheStartWithOne()
    {
        using var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        using var process = StartHost(((IPEndPoint)listener.LocalEndpoint).Port);

        Assert.True(process.WaitForExit(60000));
        Assert.Equal(1, process.ExitCode);
    }

    /// <summary>A setting the container cannot be built with (ListCache:Interval not a number) fails the start with 1 too.</summary>
    [Fact]
    public void BadSettingFailsTheStartWithOne()
    {
        using var process = StartHost(FreePort(), "--ListCache:Interval=abc");

        Assert.True(process.WaitForExit(60000));
        Assert.Equal(1, process.ExitCode);
    }

    public void Dispose()
    {
        if (Directory.Exists(m_dataPath))
            Directory.Delete(m_dataPath, true);
    }
}
