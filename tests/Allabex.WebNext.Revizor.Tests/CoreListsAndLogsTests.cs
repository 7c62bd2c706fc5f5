using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

/// <summary>
/// Endpoints of 045's controllers on the audit host, each signed in as the other tests do.
/// </summary>
public sealed partial class ProgramTests
{
    private static string ObjectsSql() => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../087_AllabexCore/sql/objects.sql"));

    private static async Task<string> Post(HttpClient client, string url, object body) => await (await client.PostAsJsonAsync(url, body)).Content.ReadAsStringAsync();

    /// <summary>
    /// The signed-in session described (usersession/getInfo, Any/GetInfoWB), the administrator's sign-in to the default profile,
    /// the sign-in error page, a BPMN widget's settings; the certificate sign-in is not the password mode's: refused.
    /// </summary>
    [Fact]
    public Task SessionIsDescribedAndCertificateSignInIsRefused() => WithAppDatabase(CoreSql("widgets.sql")
        + "; insert into dbo.wi_widgets values (1, 'Маршрут'); insert into dbo.wi_variants values (1, 12); grant select on all tables in schema dbo to public", async (client, name) =>
    {
        var admin = await Post(client, "AdminLogin/Authorize", new { login = name, password = "secret" });
        var certificate = await client.PostAsJsonAsync("AuthorizationManager/AuthorizeByCertificate", new { login = name, profile = "main" });
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var info = JsonNode.Parse(await Post(client, "usersession/getInfo", new { }))!;
        var wb = JsonNode.Parse(await client.GetStringAsync("Any/GetInfoWB"))!;
        var error = await client.GetStringAsync("SignInError?error=access_denied");
        var widget = await Post(client, "Widget/LoadBPMNWidgetOutcome", new { widgetSquery = new { Link = "1" } });

        Assert.Contains("\"connectionResult\":0", admin);
        Assert.Equal(HttpStatusCode.BadRequest, certificate.StatusCode);
        Assert.Contains("Not Allowed", await certificate.Content.ReadAsStringAsync());
        Assert.Equal((true, name), (info["isAuthorized"]!.GetValue<bool>(), info["login"]!.GetValue<string>()));
        Assert.Equal((name, "3.2"), (wb["database"]!.GetValue<string>(), wb["baseVersion"]!.GetValue<string>()));
        // The user by the full name the sign-in read, the program by its build's file version.
        Assert.Equal(("Ревизоров", "1.0.0.0"), (wb["user"]!.GetValue<string>(), wb["applicationVersion"]!.GetValue<string>()));
        Assert.Contains("\"error\":\"access_denied\"", error);
        Assert.Contains("\"table2\":[{\"link\":12}]", widget);
    });

    /// <summary>
    /// The users' list in the cache sorted, its records read by record ids (with and without columns) and a record's id found by its link.
    /// </summary>
    [Fact]
    public Task UsersListIsSortedAndReadByIds() => WithAppDatabase(CoreSql("users_list.sql")
        + "; insert into dbo.users values (1, null, 'Ревизоры', true, false), (2, 1, 'Иванов', false, false), (3, 1, 'Петров', false, false)", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var cache = JsonNode.Parse(await Post(client, "Init", new { identifier = new { Mode = "Full" } }))!["idCache"]!.GetValue<string>();
        var sorted = await Post(client, "UsersList/Sort", new { cache, sorters = new[] { new { property = "name", direction = "DESC" } } });
        var page = await Post(client, "UsersList/Load", new { cache, start = 1, limit = 2 });
        var names = await Post(client, "UsersList/GetDataByIds", new { cache, recIds = new long[] { 1, 2 }, columns = new[] { "name" } });
        var id = await Post(client, "UsersList/GetRecordId", new { cache, ccValue = 3 });

        Assert.Contains("\"success\":true", sorted);
        Assert.Contains("\"rows\":[{\"__ID\":3,\"link\":3", page);
        Assert.Equal("[{\"__ID\":1,\"name\":\"Ревизоры\"},{\"__ID\":2,\"name\":\"Иванов\"}]", names);
        Assert.Equal("3", id);
    }, "--ListCache:SqlCache=DataSourceType=SQLite;Data Source=" + Path.Combine(m_dataPath, "listcache.db3"));

    /// <summary>
    /// Lists of the core on an object of the registry (087/sql/objects.sql): the KsId list (its adapter registered, on the object's
    /// list procedure), the full tree; and the error log list, read from the host's SQLite log (Serilog's sqliteDbPath, table Logging).
    /// </summary>
    [Fact]
    public async Task KsIdTreeAndErrorLogListsOpen()
    {
        Directory.CreateDirectory(m_dataPath);
        var logDb = Path.Combine(m_dataPath, "log.db3");
        using (var connection = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + logDb))
        {
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandText = "create table Logging (id integer primary key, Timestamp text, Level text, Exception text, RenderedMessage text, Properties text);"
                + "insert into Logging values (1, '2026-12-15T10:00:00', 'Error', 'System.Exception: boom', 'Ошибка 1', '{\"RequestPath\":\"/Init\"}')";
            command.ExecuteNonQuery();
        }
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        await WithAppDatabase(ObjectsSql() + "; create function dbo.cities_list() returns table (link integer, link_up integer, name text) language sql as"
            + " $$ values (1, null, 'Область'), (2, 1, 'Псков'), (3, 1, 'Рязань') $$; insert into dbo.sys_objects (obj_code, title, close_code, list_proc)"
            + " values ('CITIES', 'Города', 'link', 'dbo.cities_list'); grant select on all tables in schema dbo to public", async (client, name) =>
        {
            await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
            var ksId = JsonNode.Parse(await Post(client, "KsIdList/Init", new { identifier = new { ObjectCode = "CITIES" } }))!;
            var tree = JsonNode.Parse(await Post(client, "TreeList/LoadFullTree", new { identifier = new { ObjectCode = "CITIES", RelKey = "link", RelUp = "link_up" } }))!;
            var errors = JsonNode.Parse(await Post(client, "ErrorLogList/Init", new { identifier = new { ObjectCode = "ERRORS" } }))!;
            var page = await Post(client, "ErrorLogList/Load", new { cache = errors["idCache"]!.GetValue<string>(), start = 0, limit = 5 });

            Assert.Equal(3, ksId["totalCount"]!.GetValue<int>());
            Assert.Equal(["Псков", "Рязань"], tree["root"]![0]!["children"]!.AsArray().Select(node => node!["text"]!.GetValue<string>()));
            Assert.Contains("\"RenderedMessage\":\"Ошибка 1\"", page);
            Assert.Contains("\"RequestPath\":\"/Init\"", page);
        }, "--Serilog:WriteTo:1:Name=Logger", "--Serilog:WriteTo:1:Args:configureLogger:WriteTo:0:Name=SQLite",
            "--Serilog:WriteTo:1:Args:configureLogger:WriteTo:0:Args:sqliteDbPath=" + logDb,
            "--ListCache:SqlCache=DataSourceType=SQLite;Data Source=" + Path.Combine(m_dataPath, "listcache.db3"));
    }

    /// <summary>
    /// The administration of the users' settings (user_settings.sql): the users, the export of an object's settings, a setting's
    /// users and dictionary links saved, a user's value cleared and reset to the default.
    /// </summary>
    [Fact]
    public Task UsersSettingsAreAdministered() => WithAppDatabase(
        "insert into dbo.sys_obj_props (obj_code, prop_code, name, data_type, default_value, orders) values ('ACT', 'PAGE_SIZE', 'Строк', 'N', '50', 1)", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var users = await client.GetStringAsync("UserSettings-GetUsers");
        var exported = await Post(client, "UserSettings-Export", new { objCode = "ACT" });
        var usersSet = await Post(client, "UserSettings-SetPropertyUsers", new { objCode = "ACT", propCode = "PAGE_SIZE", uids = new[] { 1 } });
        var links = await Post(client, "UserSettings-SavePropertyRefer", new { objCode = "ACT", propCode = "PAGE_SIZE", dictCode = "D", addedLinks = new[] { "1", "2" }, removedLinks = Array.Empty<string>() });
        var cleared = await Post(client, "UserSettings-ClearProperty", new { objCode = "ACT", propCode = "PAGE_SIZE", dictCode = "D", dataType = "R" });
        await Post(client, "UserSettings-Save", new { objCode = "ACT", propsList = new[] { new { Code = "PAGE_SIZE", Value = "100" } } });
        await Post(client, "UserSettings-ResetProperty", new { objCode = "ACT", propCode = "PAGE_SIZE" });
        var settings = await Post(client, "UserSettings-GetSettings", new { objCode = "ACT" });

        Assert.Contains($"\"item1\":\"{name}\"", users);
        Assert.Contains("<prop code=\"PAGE_SIZE\" value=\"50\" />", exported);
        Assert.Contains("\"errorID\":0", usersSet);
        Assert.Contains("\"message\":\"1,2\"", links);
        Assert.Contains("\"fail\":false", cleared);
        Assert.Contains("\"value\":\"50\"", settings);
    });

    /// <summary>
    /// The events log (045/sql/events_log.sql): a service event's protocol and the exchange events of a document.
    /// </summary>
    [Fact]
    public Task EventsLogShowsServiceProtocolAndExchangeEvents() => WithAppDatabase(CoreSql("events_log.sql")
        + "; insert into dbo.events_log (event_name, obj_code, doc_link, is_service, is_eod, protocol) values ('Выгрузка', 'PAY', '5', true, true, 'протокол 1')", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var protocol = JsonNode.Parse(await Post(client, "EventsLog/DetailEventProtocol", new { objCode = "PAY", link = "1" }))!;
        var eod = JsonNode.Parse(await Post(client, "EventsLog/DetailEODEvents", new { searchType = "DOC", link = "5", objCode = "PAY" }))!;

        Assert.Contains("<td>протокол 1</td>", protocol["htmlBody"]!.GetValue<string>());
        Assert.Contains("<td>PAY 5</td><td>Выгрузка</td>", eod["htmlBody"]!.GetValue<string>());
    });

    /// <summary>
    /// The control panel saves the login notifications to the file of SystemSettings:WarningMessageFile and reads them back, finds
    /// an error by its id in the day's log file (logs/log-yyyyMMdd.txt in the program's folder); after the logout it is closed.
    /// </summary>
    [Fact]
    public async Task ControlPanelSavesLoginNotificationsFindsAnErrorAndLogsOut()
    {
        var hostDir = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../084_webnextrevizor/bin", new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name, "net10.0"));
        var file = "notes_" + Guid.NewGuid().ToString("N") + ".json";
        var errorId = Guid.NewGuid().ToString();
        var logFile = Path.Combine(Directory.CreateDirectory(Path.Combine(hostDir, "logs")).FullName, "log-20200102.txt");
        File.WriteAllLines(logFile, ["2020-01-02 10:00:00.000 +03:00 [ERR] Ошибка " + errorId, "System.Exception: boom", "2020-01-02 10:00:01.000 +03:00 [INF] next"]);
        try
        {
            await WithAppDatabase("", async (client, _) =>
            {
                await client.PostAsJsonAsync("CPanel/FormAdminCPLogin", new { login = "admin", password = "cp-secret" });
                var saved = await Post(client, "CPanel/SaveNotifications", new { data = new[] { new { dateBegin = "2026-01-01T00:00:00", dateEnd = "2099-01-01T00:00:00", html = "<b>Работы</b>", type = "info" } } });
                var read = await client.GetStringAsync("CPanel/GetNotifications");
                var error = await Post(client, "CPanel/GetErrorInfo", new { date = "2020-01-02", id = errorId });
                await client.GetAsync("CPanel/FormAdminCPLogout");
                var closed = await client.GetAsync("CPanel/GetNotifications");

                Assert.Contains("\"result\":0", saved);
                Assert.Contains("\"html\":\"<b>Работы</b>\"", read);
                Assert.Contains("System.Exception: boom", error);
                Assert.DoesNotContain("next", error);
                Assert.Equal(HttpStatusCode.BadRequest, closed.StatusCode);
            }, "--SystemSettings:Settings:AdminCPLogin=admin", "--SystemSettings:Settings:AdminCPPassword=cp-secret",
                "--SystemSettings:Settings:AdminCPAllowedIP=127.0.0.1", "--SystemSettings:WarningMessageFile=%app%/" + file);
        }
        finally
        {
            File.Delete(Path.Combine(hostDir, file));
            File.Delete(logFile);
        }
    }

    /// <summary>
    /// The exchange events of a period (EventsLog/DetailEODEvents) keep those of its last day (the end date came as midnight
    /// and left that day out; mended in 045/sql/events_log.sql).
    /// </summary>
    [Fact]
    public Task EodEventsOfAPeriodKeepItsLastDay() => WithAppDatabase(CoreSql("events_log.sql")
        + "; insert into dbo.events_log (event_date, event_name, obj_code, doc_link, is_eod) values ('2026-12-10 10:00', 'Выгрузка', 'PAY', '5', true), ('2026-12-11 15:00', 'Загрузка', 'PAY', '6', true), ('2026-12-12 09:00', 'Отправка', 'PAY', '7', true)", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var eod = JsonNode.Parse(await Post(client, "EventsLog/DetailEODEvents", new { searchType = "OBJ", objCode = "PAY", beginDate = "2026-12-10", endDate = "2026-12-11" }))!;

        Assert.Equal(2, eod["data"]!.GetValue<int>());
        Assert.DoesNotContain("Отправка", eod["htmlBody"]!.GetValue<string>());
    });
}
