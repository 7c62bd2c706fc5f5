using System.Net;
using System.Net.Http.Json;
using Allabex.Poib.Connector;
using PoibStub;

namespace Allabex.WebNext.GZ.Tests;

public class PoibTests
{
    private static Task<GzHost> StartAsync(Stub poib, TestDatabase db, bool apiEnabled = true) => GzHost.StartAsync(
        "--Poib:BaseAddress", poib.Url, "--Poib:AuthId", "gz", "--Poib:SecurityKey", "key", "--Poib:ApiEnabled", apiEnabled.ToString(),
        "--ConnectionStrings:Db", db.ConnectionString);

    [Fact]
    public async Task SignIn_FromPoib_CreatesTheAccountFromTheProfile()
    {
        await using var db = await TestDatabase.CreateAsync("075_AllabexPoibConnector/sql/poib.sql");
        await using var poib = await Stub.StartAsync(PoibServer.Create, "--AuthId", "gz", "--SecurityKey", "key");
        await using var host = await StartAsync(poib, db);
        using var stubClient = new HttpClient();
        (await stubClient.PutAsJsonAsync($"{poib.Url}/profiles/u-1", new
        {
            positionName = "Экономист", email = "petrov@example.org",
            user = new { inn = "7701000001", lastName = "Петров", firstName = "Иван", middleName = "Сергеевич" },
            roles = new[] { new { techName = "GZ_USER" }, new { techName = "Budget" } }
        })).EnsureSuccessStatusCode();

        using var request = new HttpRequestMessage(HttpMethod.Get, "/Gz/NoSuchAction");
        request.Headers.Add(PoibRequestExtensions.UUID_HEADER, "u-1");
        var response = await host.Client.SendAsync(request);

        Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
        Assert.Equal("Петров И. С.|Budget,GZ_USER|0",
            await db.ScalarAsync("select note || '|' || groups_list || '|' || locked from dbo.poib_users where loginame = '7701000001'"));
    }

    [Fact]
    public async Task SignIn_WithAnUnknownProfile_IsChallenged()
    {
        await using var db = await TestDatabase.CreateAsync("075_AllabexPoibConnector/sql/poib.sql");
        await using var poib = await Stub.StartAsync(PoibServer.Create, "--AuthId", "gz", "--SecurityKey", "key");
        await using var host = await StartAsync(poib, db);

        using var request = new HttpRequestMessage(HttpMethod.Get, "/Gz/NoSuchAction");
        request.Headers.Add(PoibRequestExtensions.UUID_HEADER, "nobody");
        var response = await host.Client.SendAsync(request);

        Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
        Assert.Equal(0L, await db.ScalarAsync("select count(*) from dbo.poib_users"));
    }

    [Theory]
    [InlineData(true, "{\"type\":\"update_user\",\"profileId\":\"u-1\"}", HttpStatusCode.Accepted)]
    [InlineData(true, "{\"type\":\"update_user\"}", HttpStatusCode.NoContent)]
    [InlineData(false, "{\"type\":\"update_user\",\"profileId\":\"u-1\"}", HttpStatusCode.Forbidden)]
    public async Task Events_AreQueued_IncompleteOnesSkipped_AndRefusedWhenTheApiIsOff(bool apiEnabled, string body, HttpStatusCode expected)
    {
        await using var db = await TestDatabase.CreateAsync("075_AllabexPoibConnector/sql/poib.sql");
        await using var poib = await Stub.StartAsync(PoibServer.Create, "--AuthId", "gz", "--SecurityKey", "key");
        await using var host = await StartAsync(poib, db, apiEnabled);

        var response = await host.Client.PostAsync("/api/poib/events", new StringContent(body, System.Text.Encoding.UTF8, "application/json"));

        Assert.Equal(expected, response.StatusCode);
    }
}
