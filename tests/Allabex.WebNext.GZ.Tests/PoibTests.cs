/*
 * Signs users in through POIB. Each test registers a profile on a POIB server from
 * Stub.StartAsync, then sends the host a request that carries the profile's id in the UUID header.
 * The host reads the profile, writes or updates the account in dbo.poib_users and answers with its
 * auth cookie. The tests follow that cookie into sessions, check that an unchanged profile leaves
 * the row untouched, that an unknown profile is challenged, and how the event endpoint answers
 * complete, incomplete and refused events.
 */
using System.Net;
using System.Net.Http.Json;
using Allabex.Poib.Connector;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using PoibStub;

namespace Allabex.WebNext.GZ.Tests;

public class PoibTests
{
    /// <summary>
    /// The program's host with POIB pointed at the stand-in and its accounts in the given database
    /// (the sign-in profile of appsettings.json, "ConnectionProfiles:gz").
    /// </summary>
    private static Task<TorgiHost> StartAsync(Stub poib, TestDatabase db, bool apiEnabled = true) => TorgiHost.StartAsync(null,
        "--Poib:BaseAddress", poib.Url, "--Poib:AuthId", "gz", "--Poib:SecurityKey", "key", "--Poib:ApiEnabled", apiEnabled.ToString(),
        "--ConnectionProfiles:gz", "DataSourceType=PostgreSql;" + db.ConnectionString);

    [Fact]
    public async Task SignIn_FromPoib_CreatesTheAccountFromTheProfile_AndSignsTheCookieIn()
    {
        await using var db = await TestDatabase.CreateAsync("045_AllabexWebNextCore/sql/login.sql", "075_AllabexPoibConnector/sql/poib.sql");
        // The AuthId and SecurityKey given to the POIB server are the same ones the host is
        // started with.
        await using var poib = await Stub.StartAsync(PoibServer.Create, "--AuthId", "gz", "--SecurityKey", "key");
        await using var host = await StartAsync(poib, db);
        // This client only writes profile u-1 on the POIB server; the UUID header below names that
        // id.
        using var stubClient = new HttpClient();
        (await stubClient.PutAsJsonAsync($"{poib.Url}/profiles/u-1", new
        {
            positionName = "Экономист", email = "petrov@example.org",
            user = new { inn = "7701000001", lastName = "Петров", firstName = "Иван", middleName = "Сергеевич" },
            roles = new[] { new { techName = "GZ_USER" }, new { techName = "Budget" } }
        })).EnsureSuccessStatusCode();
        using var client = new HttpClient { BaseAddress = host.Client.BaseAddress };

        // The path names no action, yet the account row and the cookie are still checked, so the
        // POIB header is handled before the route fails with 404.
        using var request = new HttpRequestMessage(HttpMethod.Get, "/Gz/NoSuchAction");
        request.Headers.Add(PoibRequestExtensions.UUID_HEADER, "u-1");
        var response = await client.SendAsync(request);

        Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
        // The note is the last name followed by the two initials with dots. The groups list comes
        // out as "Budget,GZ_USER" although the profile lists GZ_USER first, and locked is 0.
        Assert.Equal("Петров И. С.|Budget,GZ_USER|0",
            await db.ScalarAsync("select note || '|' || groups_list || '|' || locked from dbo.poib_users where loginame = '7701000001'"));
        // The sign-in leaves the host's own cookie of the user (read back with the host's cookie options).
        var cookie = host.App.Services.GetRequiredService<IOptionsMonitor<CookieAuthenticationOptions>>().Get(CookieAuthenticationDefaults.AuthenticationScheme);
        // Among the Set-Cookie headers, the one starting with the auth cookie's name and "=" is
        // taken. Its attributes after the first ";" are dropped and the name prefix is sliced off,
        // so for "N=abc; path=/" with name "N" this leaves "abc".
        var value = response.Headers.GetValues("Set-Cookie").Single(c => c.StartsWith(cookie.Cookie.Name + "=")).Split(';')[0][(cookie.Cookie.Name.Length + 1)..];
        // TicketDataFormat.Unprotect turns the cookie value back into the authentication ticket,
        // whose preferred_username claim must equal the profile's INN.
        Assert.Equal("7701000001", cookie.TicketDataFormat.Unprotect(value)!.Principal.FindFirst("preferred_username")!.Value);
    }

    [Fact]
    public async Task SignIn_FromPoib_OpensASessionOnTheProfilesDatabase_ThatTheCookieFinds()
    {
        await using var db = await TestDatabase.CreateAsync("087_AllabexCore/sql/objects.sql", "087_AllabexCore/sql/images.sql", "049_AllabexWebNextGZ/sql/gz.sql", "045_AllabexWebNextCore/sql/login.sql", "075_AllabexPoibConnector/sql/poib.sql");
        await db.ScalarAsync("insert into dbo.web_widgets (parent_node, cls, name) values ('DESKTOP_CATALOG', 'WI_REPORT_CLASS', 'Закупки')");
        await using var poib = await Stub.StartAsync(PoibServer.Create, "--AuthId", "gz", "--SecurityKey", "key");
        await using var host = await StartAsync(poib, db);
        using var stubClient = new HttpClient();
        (await stubClient.PutAsJsonAsync($"{poib.Url}/profiles/u-1", new { user = new { inn = "7701000001", lastName = "Петров" } })).EnsureSuccessStatusCode();
        using var client = new HttpClient { BaseAddress = host.Client.BaseAddress };
        using var signIn = new HttpRequestMessage(HttpMethod.Get, "/Gz/NoSuchAction");
        signIn.Headers.Add(PoibRequestExtensions.UUID_HEADER, "u-1");
        // The sign-in answer must carry exactly one Set-Cookie. Keeping the part before the first
        // ";" gives the name=value pair, which is then sent back by hand in the Cookie header.
        var cookie = (await client.SendAsync(signIn)).Headers.GetValues("Set-Cookie").Single().Split(';')[0];

        using var request = new HttpRequestMessage(HttpMethod.Get, "/GzWidget/LoadReportWidgetList");
        request.Headers.Add("Cookie", cookie);
        var response = await client.SendAsync(request);

        // The widget name inserted into dbo.web_widgets must appear in the list, which shows the
        // cookie led to a session on the profile's database; on failure the status check prints
        // the body.
        Assert.True(response.StatusCode == HttpStatusCode.OK, await response.Content.ReadAsStringAsync());
        Assert.Contains("Закупки", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task SignIn_FromPoib_TakesTheDatabasesComplex_SoTheUsersCorrespondentAnswers()
    {
        await using var db = await TestDatabase.CreateAsync("087_AllabexCore/sql/objects.sql", "087_AllabexCore/sql/images.sql", "049_AllabexWebNextGZ/sql/gz.sql", "045_AllabexWebNextCore/sql/login.sql", "075_AllabexPoibConnector/sql/poib.sql");
        // The complex row goes into dbo.sys_project_class before the host starts, so the sign-in
        // can read the database's complex.
        await db.ScalarAsync("insert into dbo.sys_project_class (complex_id, complex_name, complex_version) values (12, 'Госзакупки', '25.1.0.0')");
        await using var poib = await Stub.StartAsync(PoibServer.Create, "--AuthId", "gz", "--SecurityKey", "key");
        await using var host = await StartAsync(poib, db);
        using var stubClient = new HttpClient();
        (await stubClient.PutAsJsonAsync($"{poib.Url}/profiles/u-1", new { user = new { inn = "7701000001", lastName = "Петров", firstName = "Иван", middleName = "Сергеевич" } })).EnsureSuccessStatusCode();
        using var client = new HttpClient { BaseAddress = host.Client.BaseAddress };
        using var signIn = new HttpRequestMessage(HttpMethod.Get, "/Gz/NoSuchAction");
        signIn.Headers.Add(PoibRequestExtensions.UUID_HEADER, "u-1");
        var cookie = (await client.SendAsync(signIn)).Headers.GetValues("Set-Cookie").Single().Split(';')[0];
        // The corr info row is selected by login from dbo.sys_users, so it must run after the
        // sign-in: no earlier step of the test inserts a user with that login.
        await db.ScalarAsync("insert into dbo.user_corr_info select id, '40702810000000000001', null, null, 'ПАО Сбербанк' from dbo.sys_users where login = '7701000001'");

        using var request = new HttpRequestMessage(HttpMethod.Post, "/GzProjectClass/UserCorrInfo") { Content = JsonContent.Create(new { }) };
        request.Headers.Add("Cookie", cookie);
        var response = await client.SendAsync(request);

        Assert.True(response.StatusCode == HttpStatusCode.OK, await response.Content.ReadAsStringAsync());
        Assert.Contains("ПАО Сбербанк", await response.Content.ReadAsStringAsync());
        // The user's full name, as the sign-in read it (dbo.sys_users, made from the profile).
        Assert.Contains("\"userName\":\"Петров Иван Сергеевич\"", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task SignIn_AgainWithAnUnchangedProfile_LeavesTheAccountUnwritten()
    {
        await using var db = await TestDatabase.CreateAsync("045_AllabexWebNextCore/sql/login.sql", "075_AllabexPoibConnector/sql/poib.sql");
        await using var poib = await Stub.StartAsync(PoibServer.Create, "--AuthId", "gz", "--SecurityKey", "key");
        await using var host = await StartAsync(poib, db);
        // UseCookies = false keeps the handler from storing cookies, so each SignInAsync call
        // arrives without one and signs in through POIB again.
        using var client = new HttpClient(new HttpClientHandler { UseCookies = false }) { BaseAddress = host.Client.BaseAddress };
        (await client.PutAsJsonAsync($"{poib.Url}/profiles/u-1", new { user = new { inn = "7701000001", lastName = "Петров" } })).EnsureSuccessStatusCode();
        async Task<object?> SignInAsync()
        {
            using var request = new HttpRequestMessage(HttpMethod.Get, "/Gz/NoSuchAction");
            request.Headers.Add(PoibRequestExtensions.UUID_HEADER, "u-1");
            Assert.Equal(HttpStatusCode.NotFound, (await client.SendAsync(request)).StatusCode);
            // xmin is PostgreSQL's system column holding the id of the transaction that last wrote
            // the row. The query has no filter, so it expects dbo.poib_users to hold a single row.
            return await db.ScalarAsync("select xmin::text from dbo.poib_users");
        }
        var written = await SignInAsync();

        // The same row version: the account equal to the profile (no groups either) is not updated.
        Assert.Equal(written, await SignInAsync());
    }

    [Fact]
    public async Task SignIn_WithAnUnknownProfile_IsChallenged()
    {
        await using var db = await TestDatabase.CreateAsync("045_AllabexWebNextCore/sql/login.sql", "075_AllabexPoibConnector/sql/poib.sql");
        await using var poib = await Stub.StartAsync(PoibServer.Create, "--AuthId", "gz", "--SecurityKey", "key");
        await using var host = await StartAsync(poib, db);
        using var client = new HttpClient { BaseAddress = host.Client.BaseAddress };

        using var request = new HttpRequestMessage(HttpMethod.Get, "/Gz/NoSuchAction");
        // No profile is registered under "nobody", so the sign-in answers 401 and, as checked
        // next, writes no account.
        request.Headers.Add(PoibRequestExtensions.UUID_HEADER, "nobody");
        var response = await client.SendAsync(request);

        Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
        // count(*) in PostgreSQL returns bigint, hence the long 0L.
        Assert.Equal(0L, await db.ScalarAsync("select count(*) from dbo.poib_users"));
    }

    /// <summary>
    /// Three cases: a complete event with the API on is accepted with 202, an event missing
    /// profileId is answered 204, and a complete event is refused with 403 when --Poib:ApiEnabled
    /// is false.
    /// </summary>
    [Theory]
    [InlineData(true, "{\"type\":\"update_user\",\"profileId\":\"u-1\"}", HttpStatusCode.Accepted)]
    [InlineData(true, "{\"type\":\"update_user\"}", HttpStatusCode.NoContent)]
    [InlineData(false, "{\"type\":\"update_user\",\"profileId\":\"u-1\"}", HttpStatusCode.Forbidden)]
    public async Task Events_AreQueued_IncompleteOnesSkipped_AndRefusedWhenTheApiIsOff(bool apiEnabled, string body, HttpStatusCode expected)
    {
        await using var db = await TestDatabase.CreateAsync("045_AllabexWebNextCore/sql/login.sql", "075_AllabexPoibConnector/sql/poib.sql");
        await using var poib = await Stub.StartAsync(PoibServer.Create, "--AuthId", "gz", "--SecurityKey", "key");
        await using var host = await StartAsync(poib, db, apiEnabled);

        var response = await host.Client.PostAsync("/api/poib/events", new StringContent(body, System.Text.Encoding.UTF8, "application/json"));

        Assert.Equal(expected, response.StatusCode);
    }
}
