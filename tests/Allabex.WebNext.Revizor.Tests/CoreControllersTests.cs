using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

/// <summary>
/// 045's controllers brought onto the audit host: the sign-in and sign-out (Login), the user's settings (Settings), the
/// users' administration (AdminUserList), the SQL trace (SQLTrace) and the sign-in at ESIA (Esia, its stand-in stubs/Esia).
/// </summary>
public sealed partial class ProgramTests
{
    private static string Sql087(string name) => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../087_AllabexCore/sql/", name));

    /// <summary>
    /// A password session (Login/Authorize) chooses the complex's items of the database (two given, both available: mask 3),
    /// connects with one remembered (no licensing in a Debug start) and signs out: the session is gone; a wrong password gets
    /// the sign-in's refusal.
    /// </summary>
    [Fact]
    public Task PasswordSessionConnectsAndSignsOut() => WithAppDatabase(CoreSql("complex.sql")
        + "; insert into dbo.complex_items values (0, 'Ревизии', '2025-01-02'), (1, 'Отчёты', null)", async (client, name) =>
    {
        var refused = await Post(client, "Login/Authorize", new { login = name, password = "wrong", profile = "main" });
        var signedIn = await Post(client, "Login/Authorize", new { login = name, password = "secret", profile = "main" });
        var complex = JsonNode.Parse(await Post(client, "Login/GetAvailableComplex", new { }))!;
        var connected = await Post(client, "Login/LicenseConnect", new { mask = 1, remember = true });
        var loggedOut = await Post(client, "Login/Logout", new { });
        var after = await client.GetStringAsync("Login/IsAuthorized");

        Assert.Contains("Неверное имя пользователя или пароль.", refused);
        Assert.Contains("\"connectionResult\":0", signedIn);
        Assert.Equal((3, 2), (complex["mask"]!.GetValue<int>(), complex["items"]!.AsArray().Count));
        Assert.Contains("\"result\":0", connected);
        Assert.Contains("\"result\":1", loggedOut);
        Assert.Contains("\"result\":0", after);
    });

    /// <summary>
    /// With the authentication method AuthenticationService the sign-in is the authentication service's (DefaultAuthManager): a sign-out
    /// (Login/Logout) is sent on to the host's OpenID Connect sign-out.
    /// </summary>
    [Fact]
    public async Task AuthenticationServiceSignOutGoesToTheProvider()
    {
        var port = FreePort();
        using var process = StartHost(port, "--Authentication:AuthenticationMethod=AuthenticationService", $"--Authentication:OpenIdConnect:Authority=http://127.0.0.1:{FreePort()}",
            "--Authentication:OpenIdConnect:ClientId=revizor", "--Authentication:OpenIdConnect:RequireHttpsMetadata=false");
        using var client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}") };
        string answer = null;
        for (var i = 0; i < 120 && answer == null && !process.HasExited; i++)
        {
            try { answer = await Post(client, "Login/Logout", new { }); }
            catch (HttpRequestException) { await Task.Delay(500); }
        }
        kill(process.Id, 15);
        process.WaitForExit(30000);

        Assert.Equal($"{{\"result\":1,\"message\":\"http://127.0.0.1:{port}/OpenIdConnect/SignOut\",\"value\":null,\"code\":0}}", answer);
    }

    /// <summary>
    /// The user's business period saved and read back (Settings); a date the binder cannot read gets the request's refusal with its reason.
    /// </summary>
    [Fact]
    public Task BusinessPeriodIsSavedAndRead() => WithAppDatabase("", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        await Post(client, "Settings/SaveUserSettingsPeriodData", new { Begin = "2025-01-01", End = "2025-03-31", Current = "2025-02-15", SelectedPeriod = 4 });
        var read = JsonNode.Parse(await Post(client, "Settings/UserSettingsPeriodData", new { }))!["dates"]!;
        var wrong = await client.PostAsJsonAsync("Settings/SaveUserSettingsPeriodData", new { Begin = "вчера" });

        Assert.Equal(("2025-01-01T00:00:00", "2025-03-31T00:00:00", 4), (read["begin"]!.GetValue<string>(), read["end"]!.GetValue<string>(), read["selectedPeriod"]!.GetValue<int>()));
        Assert.Equal(HttpStatusCode.BadRequest, wrong.StatusCode);
        Assert.Contains("Could not convert string to DateTime: вчера", await wrong.Content.ReadAsStringAsync());
    });

    /// <summary>
    /// The general administrator locks two users and prints one's card (AdminUserList, 045/sql/admin_users.sql); the import of users
    /// without the authorization service is refused with the controller's message.
    /// </summary>
    [Fact]
    public Task AdministratorLocksUsers() => WithAppDatabase(CoreSql("users_list.sql") + ";" + CoreSql("admin_users.sql")
        + "; insert into dbo.users values (1, null, 'Ревизоры', true, false), (2, 1, 'Иванов', false, false), (3, 1, 'Петров', false, false);"
        + " update dbo.sys_users set is_general_admin = true; grant select, update, insert on all tables in schema dbo to public; grant usage on all sequences in schema dbo to public",
        async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var locked = await Post(client, "AdminUserList/UserLocks", new { method = "LockUser", links = new[] { "2", "3" } });
        var card = await Post(client, "AdminUserList/PrintUsers", new { link = "3", mode = 0 });
        var import = await Post(client, "AdminUserList/ImportUsers", new { });

        Assert.Contains("\"result\":2", locked);
        Assert.Contains("<td>Петров</td></tr><tr><td>Группа</td><td>Ревизоры</td></tr><tr><td>Состояние</td><td>заблокирован</td>", card);
        Assert.Contains("Режим доступен только при работе через cервис авторизации!", import);
    });

    /// <summary>
    /// A user locked by the administrator (AdminUserList/UserLocks LockUser) is refused at the sign-in as blocked with the lock's
    /// message (dbo.register_login); unlocked (UnlockUser) it signs in again.
    /// </summary>
    [Fact]
    public Task LockedUserIsRefusedUntilUnlocked() => WithAppDatabase(CoreSql("users_list.sql") + ";" + CoreSql("admin_users.sql")
        + "; insert into dbo.users values (2, null, 'Ревизоров', false, false); update dbo.sys_users set link = 2, is_general_admin = true;"
        + " grant select, update, insert on all tables in schema dbo to public; grant usage on all sequences in schema dbo to public",
        async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        await Post(client, "AdminUserList/UserLocks", new { method = "LockUser", links = new[] { "2" } });
        var locked = await Post(client, "AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        await Post(client, "AdminUserList/UserLocks", new { method = "UnlockUser", links = new[] { "2" } });
        var unlocked = await Post(client, "AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });

        Assert.Equal("{\"connectionResult\":4,\"message\":\"Пользователь заблокирован\"}", locked);
        Assert.Equal("{\"connectionResult\":0,\"message\":null}", unlocked);
    });

    /// <summary>
    /// The SQL trace of the session's database started with results and two traced queries of the client saved as a trace file (SQLTrace);
    /// saving a trace never initialized answers 510 with the controller's message.
    /// </summary>
    [Fact]
    public Task SqlTraceIsStartedAndSaved() => WithAppDatabase("", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        await Post(client, "SQLTrace/Init?gid=g1", new { });
        var mode = await Post(client, "SQLTrace/Start?gid=g1&withResults=true", new { });
        var trace = "{\"1\":{\"QueryNumber\":1,\"CommandText\":\"select 1\"},\"2\":{\"QueryNumber\":2,\"CommandText\":\"select dbo.user_info()\"}}";
        var saved = await Post(client, "SQLTrace/Save", new { gid = "g1", traceJson = trace });
        var unknown = await client.PostAsJsonAsync("SQLTrace/Save", new { gid = "g2", traceJson = "{}" });

        Assert.Equal("{\"withResults\":true,\"showHidden\":false}", mode);
        Assert.Matches(new Regex("-- #1 .*\\r?\\nselect 1\\r?\\n\\r?\\n-- #2 .*\\r?\\nselect dbo.user_info\\(\\)"), saved);
        Assert.Equal(510, (int)unknown.StatusCode);
        Assert.Equal("Трассировщик должен быть проиницилазирован", await unknown.Content.ReadAsStringAsync());
    });

    /// <summary>
    /// A record of the users' tree opened (UsersTree: the core document provider, then the object's settings from the schema
    /// service, its stand-in stubs/SchemaService): the group and its user, the table named and described; an identifier that
    /// is no object gets the binder's refusal.
    /// </summary>
    [Fact]
    public async Task UsersTreeRecordIsOpenedWithTheSchemaServicesSettings()
    {
        var service = $"http://127.0.0.1:{FreePort()}";
        await using var server = SchemaServiceStub.SchemaServiceServer.Create(["--urls", service,
            "--Login", Environment.GetEnvironmentVariable("PGUSER") ?? "postgres", "--Password", Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres"]);
        await server.StartAsync();
        await WithAppDatabase(Sql087("objects.sql") + "; insert into dbo.users values (1, null, 'Ревизоры', true, false), (2, 1, 'Иванов', false, false), (3, null, 'Петров', false, false);"
            + " create function dbo.users_tree_edit(v_link text) returns table (link integer, link_up integer, name varchar) language sql"
            + " as $$ select link, link_up, name from dbo.users where link = v_link::integer or link_up = v_link::integer order by link $$;"
            + " insert into dbo.sys_objects (obj_code, title, edit_proc) values ('USERS_TREE', 'Пользователи', 'dbo.users_tree_edit');"
            + " insert into dbo.sys_object_tables (obj_code, orders, name, key_field) values ('USERS_TREE', 1, 'users', 'link'); grant select on all tables in schema dbo to public",
            async (client, name) =>
        {
            await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
            var outcome = JsonNode.Parse(await Post(client, "UsersTree/LoadOutcome", new { identifier = new { ObjectCode = "USERS_TREE", Link = "1" } }))!["outcome"]!;
            var wrong = await client.PostAsJsonAsync("UsersTree/LoadOutcome", new { identifier = "USERS_TREE" });

            Assert.Equal(["Ревизоры", "Иванов"], outcome["data"]!["users"]!.AsArray().Select(row => row!["name"]!.GetValue<string>()));
            Assert.Equal("users", outcome["dataSchema"]![0]!["tableName"]!.GetValue<string>());
            Assert.Equal(HttpStatusCode.BadRequest, wrong.StatusCode);
            Assert.Contains("to type 'Allabex.Core.DomainObjects.OutcomeIdentifiers.DocumentEditIdentifier'", await wrong.Content.ReadAsStringAsync());
        }, $"--SystemSettings:Settings:ServiceSchemaURL={service}/");
    }

    /// <summary>
    /// The sign-in at ESIA (its stand-in): the host gives the page to sign in at, the person signs in there, and the host takes the code it
    /// comes back with and sends the browser home (Esia); ESIA's refusal is answered with its description.
    /// </summary>
    [Fact]
    public async Task EsiaSignInComesBackToTheHost()
    {
        var esia = $"http://127.0.0.1:{FreePort()}";
        await using var server = EsiaStub.EsiaServer.Create(["--urls", esia, "--Users:ivanov", "secret", "--Names:ivanov", "Иванов Иван", "--Clients:revizor", "s1"]);
        await server.StartAsync();
        await WithAppDatabase("", async (client, _) =>
        {
            using var browser = Browser(client);
            var page = await browser.GetStringAsync("Esia/GetRedirectUrl");
            var query = Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery(new Uri(page).Query).ToDictionary(p => p.Key, p => p.Value.ToString());
            query["login"] = "ivanov";
            query["password"] = "secret";
            var back = await browser.PostAsync(esia + "/authorize", new FormUrlEncodedContent(query));
            var home = await browser.GetAsync(back.Headers.Location);
            var refused = await (await browser.GetAsync("ProcessEsiaToken?error=access_denied&error_description=denied")).Content.ReadAsStringAsync();

            Assert.StartsWith(esia + "/authorize?client_id=revizor&redirect_uri=" + Uri.EscapeDataString(client.BaseAddress + "ProcessEsiaToken"), page);
            Assert.Equal((HttpStatusCode.Redirect, "/"), (home.StatusCode, home.Headers.Location?.ToString()));
            Assert.Contains("\"detail\":\"denied\"", refused);
        }, $"--Esia:Url={esia}", "--Esia:ClientId=revizor", "--Esia:ClientSecret=s1");
    }
}
