/*
 * Runs the shared web core's controllers on the TorgiHost application with the session the host
 * plants. Settings, the recycler, the avatar and batch replacement read that session's database,
 * while sign-in and locking go through a freshly created role. Notifications, condition checks,
 * long-task polling, SignalR pushes, the control panel and the captcha answer over HTTP. Two tests
 * also check that the core reads the same session and storage objects as this host.
 */
using System.Net.Http.Json;
using Allabex.Core.WebNext.Models.Cache;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.WebNext.GZ.Tests;

public class CoreControllersTests
{
    [Fact]
    public async Task CoreUserSettings_OnThePlantedSession_AnswersFromItsDatabase_AndTheSessionIsTakenOverAsTheCoresOwn()
    {
        // The schema comes from the core project's SQL folder, five levels above the test output
        // directory. The property row is appended so one script seeds the database.
        var schema = await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "../../../../../045_AllabexWebNextCore/sql/user_settings.sql"));
        await using var host = await TorgiHost.StartAsync(schema + "insert into dbo.sys_obj_props (obj_code, prop_code, name) values ('doc', 'color', 'Цвет');");

        var (status, text) = await host.PostAsync("/UserSettings-GetData", new { objCode = "doc" });

        Assert.Equal(200, status);
        Assert.Contains("Цвет", text);
        // The session is read back from the core's storage, and the same ConnectionSettings
        // instance is found in it. This shows the planted session is held there as the core's
        // UserSession type.
        var session = host.App.Services.GetRequiredService<IUserSessionStorage>().Get(host.Session.ClientId);
        Assert.Same(host.Session.ConnectionSettings, Assert.IsType<Allabex.WebNext.Core.UserSession>(session).ConnectionSettings);
    }

    [Fact]
    public async Task CoreUserSession_AnswersThePlantedSession_ThroughTheCoresPasswordSignInManager()
    {
        await using var host = await TorgiHost.StartAsync();

        // The answer must name the planted session's login and suggest switching accounts, given
        // the login hint.
        var response = await host.Client.GetAsync("/usersession?loginHint=petrov");

        Assert.Equal(200, (int)response.StatusCode);
        var info = Newtonsoft.Json.Linq.JObject.Parse(await response.Content.ReadAsStringAsync());
        Assert.True((bool)info["isAuthenticated"]);
        Assert.Equal(host.Session.Name, (string)info["login"]);
        Assert.True((bool)info["suggestSwitchAccount"]);
    }

    /// <summary>
    /// The core's password sign-in (AuthorizationManager/Authorize, the database role's own password): the right password signs in,
    /// a wrong one is refused (3), and the user locked in the core's administration (AdminUserList/UserLocks) is refused as blocked (4).
    /// </summary>
    [Fact]
    public async Task CorePasswordSignIn_SignsIn_AndRefusesAWrongPasswordAndALockedUser()
    {
        // Roles belong to the whole server rather than one database, so this uniquely named role
        // is dropped in finally.
        var role = "gz_role_" + Guid.NewGuid().ToString("N");
        await using var db = await TestDatabase.CreateAsync("045_AllabexWebNextCore/sql/login.sql", "045_AllabexWebNextCore/sql/users_list.sql", "045_AllabexWebNextCore/sql/admin_users.sql");
        // Maps the role to user 2 as a general administrator and adds a project class row. It
        // grants public the rights the new role needs to read and write these tables.
        await db.ScalarAsync($"create role {role} login password 'secret'; insert into dbo.users values (2, null, 'Иванов', false, false);"
            + " insert into dbo.sys_users (login, link, is_general_admin) values (@login, 2, true); insert into dbo.sys_project_class values (12, 'Госзакупки', '25.1', '25.1', '25.1');"
            + " grant select, update, insert on all tables in schema dbo to public; grant usage on all sequences in schema dbo to public", new Npgsql.NpgsqlParameter("login", role));
        try
        {
            // A new client on the host's address makes these requests, so it starts from its own
            // sign-in rather than host.Client's.
            await using var host = await TorgiHost.StartAsync(null, "--ConnectionProfiles:gz", "DataSourceType=PostgreSql;" + db.ConnectionString);
            using var client = new HttpClient { BaseAddress = host.Client.BaseAddress };
            async Task<string> Post(string path, object body) => await (await client.PostAsJsonAsync(path, body)).Content.ReadAsStringAsync();

            // The order matters: the right password opens the session the lock request uses, and
            // the third sign-in, made after user 2 is locked, must be refused.
            var wrong = await Post("/AuthorizationManager/Authorize", new { login = role, password = "wrong", profile = "gz" });
            var signedIn = await Post("/AuthorizationManager/Authorize", new { login = role, password = "secret", profile = "gz" });
            await Post("/AdminUserList/UserLocks", new { method = "LockUser", links = new[] { "2" } });
            var locked = await Post("/AuthorizationManager/Authorize", new { login = role, password = "secret", profile = "gz" });

            Assert.Contains("\"connectionResult\":3", wrong);
            Assert.Equal("{\"connectionResult\":0,\"message\":null}", signedIn);
            Assert.Equal("{\"connectionResult\":4,\"message\":\"Пользователь заблокирован\"}", locked);
        }
        finally
        {
            // Clears pooled connections opened as the role before the role is dropped.
            Npgsql.NpgsqlConnection.ClearAllPools();
            await db.ScalarAsync($"drop role {role}");
        }
    }

    [Fact]
    public async Task StartupNotifications_ShowTheSessionsLastEntry_AndLeaveOutTheInactiveOnes()
    {
        await using var host = await TorgiHost.StartAsync();
        var storage = host.App.Services.GetRequiredService<Allabex.WebNext.Core.Cache.IUserSessionStorage>();
        var session = storage.Get(host.Session.ClientId);
        // The changed session is written back with PutOrUpdate so the endpoint reads it from
        // storage.
        session.UserLastEntry = new DateTime(2026, 3, 4, 5, 6, 7);
        storage.PutOrUpdate(host.Session.ClientId, session);

        var response = await host.Client.GetAsync("/startup-notification");

        Assert.Equal(200, (int)response.StatusCode);
        var notification = Assert.Single(Newtonsoft.Json.Linq.JArray.Parse(await response.Content.ReadAsStringAsync()));
        Assert.Equal("UserLastEntry", (string)notification["type"]);
        // A single notification means inactive kinds were left out. The last entry is shown as
        // day.month.year followed by hours:minutes:seconds.
        Assert.Contains("04.03.2026 05:06:07", (string)notification["message"]);
    }

    [Fact]
    public async Task CoreConditionCheck_AnswersOnThisHost()
    {
        await using var host = await TorgiHost.StartAsync();

        // The condition is sent base64-encoded as UTF-8, and a true condition answers the body 1.
        var (status, text) = await host.PostAsync("/Any/CheckConditionEx", new { condition = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("2 > 1")) });

        Assert.Equal(200, status);
        Assert.Equal("1", text);
    }

    [Fact]
    public async Task CoreLongTask_HandsOutACompletedTaskOnce_FromTheSessionStorageSharedWithTheWebCore()
    {
        await using var host = await TorgiHost.StartAsync();
        var storage = host.App.Services.GetRequiredService<Allabex.WebNext.Core.Cache.ISessionStorage>();
        // Both storage interfaces resolve to one instance, so a task put through one is seen by
        // the controller reading the other.
        Assert.Same(storage, host.App.Services.GetRequiredService<Allabex.Core.WebNext.Models.Cache.ISessionStorage>());
        await storage.PutAsync(host.Session.ClientId, "t-1", new Allabex.WebNext.Core.ServicesLong.LongTaskInfo { Id = "t-1", Completed = true, Result = "done" });

        var (status, text) = await host.PostAsync("/LongTask/Polling", new { id = "t-1" });
        // The first poll returns the completed result, and the second with the same id reports
        // completed false.
        var (_, again) = await host.PostAsync("/LongTask/Polling", new { id = "t-1" });

        Assert.Equal(200, status);
        Assert.Contains("\"result\":\"done\"", text);
        Assert.Contains("\"completed\":false", again);
    }

    [Fact]
    public async Task CoreRecycler_RestoresADocumentOfTheSessionsDatabase_ThroughTheCoresAdapterRegisteredHere()
    {
        var schema = await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "../../../../../045_AllabexWebNextCore/sql/recycler.sql"));
        await using var host = await TorgiHost.StartAsync(schema + "; insert into dbo.recycler (obj_code, link, name) values ('doc', '3', 'Заявка 3');");

        // values holds [object code, link] pairs. Restoring doc 3 must leave dbo.recycler empty.
        var (status, text) = await host.PostAsync("/Recycler/RestoreDoc", new { values = new[] { new[] { "doc", "3" } } });

        Assert.Equal(200, status);
        Assert.Contains("Заявка 3", text);
        Assert.Equal(0L, await host.Database.ScalarAsync("select count(*) from dbo.recycler"));
    }
    [Fact]
    public async Task CoreSignalRHub_PushesReachAPageConnectedAtThePagesPath()
    {
        await using var host = await TorgiHost.StartAsync();
        // No proxy exists before the socket connects, so the push below can only reach the
        // connection opened here.
        Assert.Null(Allabex.WebNext.Core.SignalRHub.GetClientProxy(host.Session.ClientId));
        using var socket = await host.ConnectSignalRAsync();

        await Allabex.WebNext.Core.SignalRHub.ClientProxy(host.Session.ClientId, "BackgroundTaskCallback", "done");

        // One receive into a 4096-byte buffer must already hold the pushed message with its
        // target.
        var buffer = new byte[4096];
        var received = await socket.ReceiveAsync(buffer, CancellationToken.None);
        Assert.Contains("\"target\":\"BackgroundTaskCallback\"", System.Text.Encoding.UTF8.GetString(buffer, 0, received.Count));
    }
    [Fact]
    public async Task CoreBatchReplacement_GivesTheRecordAsItsObjectsEditProcedureReturnsIt()
    {
        // The edit procedure builds new_value from the link, so link 5 gives Б-5 in table subst.
        await using var host = await TorgiHost.StartAsync("""
            create function dbo.batch_repl_edit(v_link text) returns table (link integer, field text, new_value text)
                language sql as $$ select v_link::integer, 'num', 'Б-' || v_link $$;
            insert into dbo.sys_objects (obj_code, title, edit_proc) values ('BATCH_REPL', 'Групповая подстановка', 'dbo.batch_repl_edit');
            insert into dbo.sys_object_tables (obj_code, orders, name, key_field) values ('BATCH_REPL', 1, 'subst', 'link');
            """);

        var (status, text) = await host.PostAsync("/BatchReplacement/Get", new { identifier = new { ObjectCode = "BATCH_REPL", Link = "5" } });

        Assert.Equal(200, status);
        Assert.Equal("Б-5", (string)Newtonsoft.Json.Linq.JObject.Parse(text)["data"]["subst"][0]["new_value"]);
    }

    [Fact]
    public async Task CoreControlPanel_SignsInWithThePlatformSettingsLogin_AndOpensTheConfig()
    {
        // The control panel's login, password and allowed address come from the platform settings;
        // the allowed address is the loopback address the client uses.
        await using var host = await TorgiHost.StartAsync(null, "--SystemSettings:Settings:AdminCPLogin=admin", "--SystemSettings:Settings:AdminCPPassword=cp-secret", "--SystemSettings:Settings:AdminCPAllowedIP=127.0.0.1");
        using var client = new HttpClient { BaseAddress = host.Client.BaseAddress };
        var json = new StringContent("{\"login\":\"admin\",\"password\":\"cp-secret\"}", System.Text.Encoding.UTF8, "application/json");

        var signedIn = await (await client.PostAsync("/CPanel/FormAdminCPLogin", json)).Content.ReadAsStringAsync();
        var config = await client.GetStringAsync("/CPanel/GetAppConfig");

        Assert.Contains("\"success\":true", signedIn);
        Assert.Contains("\"path\":\"SystemSettings:Settings\"", config);
    }

    /// <summary>
    /// The user's avatar is the thumbnail's path the session's database gives (dbo.user_avatar).
    /// </summary>
    [Fact]
    public async Task CoreUserAvatar_IsTheThumbnailOfTheSessionsDatabase()
    {
        // The endpoint's body must be exactly the path the database function returns.
        await using var host = await TorgiHost.StartAsync("create function dbo.user_avatar() returns text language sql as $$ select 'avatars/7.png' $$;");

        Assert.Equal("avatars/7.png", await host.Client.GetStringAsync("/UserAvatar/GetUserAvatar"));
    }

    /// <summary>
    /// The core's captcha before sign-in is served with the core's generator registered.
    /// </summary>
    [Fact]
    public async Task CoreCaptcha_IsDrawnForTheLogin()
    {
        await using var host = await TorgiHost.StartAsync();

        var response = await host.Client.PostAsync("/Captcha/GetCaptcha", new StringContent("{\"Login\":\"ivanov\"}", System.Text.Encoding.UTF8, "application/json"));

        Assert.Equal("image/jpg", response.Content.Headers.ContentType?.MediaType);
    }
}
