/*
 * Signs two different POIB profiles in and shows they get separate dbo.sys_users ids. A setting
 * saved under the first user's cookie is seen only by that user, while the second still reads the
 * property's default.
 */
using System.Net.Http.Json;
using Allabex.Poib.Connector;
using PoibStub;

namespace Allabex.WebNext.GZ.Tests;

public class PoibUserIdTests
{
    [Fact]
    public async Task PoibUsers_GetTheirOwnIds_AndTheirUserSettingsStayApart()
    {
        await using var db = await TestDatabase.CreateAsync("045_AllabexWebNextCore/sql/login.sql", "045_AllabexWebNextCore/sql/user_settings.sql", "075_AllabexPoibConnector/sql/poib.sql");
        await db.ScalarAsync("insert into dbo.sys_obj_props (obj_code, prop_code, name, default_value) values ('doc', 'color', 'Цвет', 'white')");
        await using var poib = await Stub.StartAsync(PoibServer.Create, "--AuthId", "gz", "--SecurityKey", "key");
        await using var host = await TorgiHost.StartAsync(null, "--Poib:BaseAddress", poib.Url, "--Poib:AuthId", "gz", "--Poib:SecurityKey", "key",
            "--ConnectionProfiles:gz", "DataSourceType=PostgreSql;" + db.ConnectionString);
        // With UseCookies off, each request carries only the cookie passed in by hand, so the two
        // sessions never mix.
        using var client = new HttpClient(new HttpClientHandler { UseCookies = false }) { BaseAddress = host.Client.BaseAddress };
        // Registers the profile under the given uuid with the given INN, signs in with it and
        // returns the cookie's name=value pair.
        async Task<string> SignInAsync(string uuid, string inn)
        {
            (await client.PutAsJsonAsync($"{poib.Url}/profiles/{uuid}", new { user = new { inn, lastName = "Петров" } })).EnsureSuccessStatusCode();
            using var request = new HttpRequestMessage(HttpMethod.Get, "/Gz/NoSuchAction");
            request.Headers.Add(PoibRequestExtensions.UUID_HEADER, uuid);
            return (await client.SendAsync(request)).Headers.GetValues("Set-Cookie").Single().Split(';')[0];
        }
        // Posts JSON under the given session's cookie and fails the test with the response text on
        // any non-success status.
        async Task<string> PostAsync(string cookie, string path, object body)
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, path) { Content = JsonContent.Create(body) };
            request.Headers.Add("Cookie", cookie);
            var response = await client.SendAsync(request);
            Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
            return await response.Content.ReadAsStringAsync();
        }
        var first = await SignInAsync("u-1", "7701000001");
        var second = await SignInAsync("u-2", "7701000002");

        await PostAsync(first, "/UserSettings-Save", new { objCode = "doc", propsList = new[] { new { Code = "color", Value = "red" } } });

        Assert.Contains("\"value\":\"red\"", await PostAsync(first, "/UserSettings-GetSettings", new { objCode = "doc" }));
        // The second user gets "white", the default_value inserted into dbo.sys_obj_props, not the
        // first user's "red".
        Assert.Contains("\"value\":\"white\"", await PostAsync(second, "/UserSettings-GetSettings", new { objCode = "doc" }));
        // The settings row joins to the first user's login, so the save was stored under that
        // user's own id.
        Assert.Equal("7701000001", await db.ScalarAsync("select u.login from dbo.sys_obj_settings s join dbo.sys_users u on u.id = s.user_id"));
        Assert.Equal(2L, await db.ScalarAsync("select count(distinct id) from dbo.sys_users where login in ('7701000001', '7701000002')"));
    }
}
