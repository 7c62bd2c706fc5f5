using System.Net.Http.Json;
using Allabex.Poib.Connector;
using PoibStub;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// The program's host: the session a POIB sign-in opens, and the actions called on it.
/// </summary>
public class PoibSessionTests
{
    /// <summary>
    /// A POIB sign-in takes the user's kind and flags and the database's version as the password sign-in does:
    /// the session's info shows the base version, and an administrator may reset a setting for all users.
    /// </summary>
    [Fact]
    public async Task PoibSignIn_TakesTheUsersKind_AndTheDatabasesVersion()
    {
        await using var db = await TestDatabase.CreateAsync("045_AllabexWebNextCore/sql/login.sql", "045_AllabexWebNextCore/sql/user_settings.sql", "075_AllabexPoibConnector/sql/poib.sql");
        await db.ScalarAsync("""
            insert into dbo.sys_project_class values (12, 'Госзакупки', '25.1.0.0', '25.1.7', '3.2');
            insert into dbo.sys_users (login, user_type) values ('7701000001', 17);
            insert into dbo.sys_obj_props (obj_code, prop_code, name, default_value) values ('doc', 'color', 'Цвет', 'white');
            """);
        await using var poib = await Stub.StartAsync(PoibServer.Create, "--AuthId", "gz", "--SecurityKey", "key");
        await using var host = await TorgiHost.StartAsync(null, "--Poib:BaseAddress", poib.Url, "--Poib:AuthId", "gz", "--Poib:SecurityKey", "key",
            "--ConnectionProfiles:gz", "DataSourceType=PostgreSql;" + db.ConnectionString);
        using var client = new HttpClient(new HttpClientHandler { UseCookies = false }) { BaseAddress = host.Client.BaseAddress };
        (await client.PutAsJsonAsync($"{poib.Url}/profiles/u-1", new { user = new { inn = "7701000001", lastName = "Петров" } })).EnsureSuccessStatusCode();
        using var signIn = new HttpRequestMessage(HttpMethod.Get, "/Gz/NoSuchAction");
        signIn.Headers.Add(PoibRequestExtensions.UUID_HEADER, "u-1");
        var cookie = (await client.SendAsync(signIn)).Headers.GetValues("Set-Cookie").Single().Split(';')[0];
        client.DefaultRequestHeaders.Add("Cookie", cookie);

        var info = await client.GetStringAsync("/Any/GetInfoWB");
        var reset = await client.PostAsJsonAsync("/UserSettings-ResetPropertyAll", new { objCode = "doc", propCode = "color" });

        Assert.Contains("\"baseVersion\":\"25.1.7\"", info);
        Assert.True(reset.IsSuccessStatusCode, await reset.Content.ReadAsStringAsync());
    }
}
