/*
 * Posts a POIB event with an empty body to a host whose POIB API is enabled, and expects it to be
 * acknowledged with 204 No Content.
 */
using System.Net;
using PoibStub;

namespace Allabex.WebNext.GZ.Tests;

public class PoibEmptyEventTests
{
    /// <summary>075: an event sent with an empty body is acknowledged with 204 like other incomplete ones (it gave 500).</summary>
    [Fact]
    public async Task An_event_with_an_empty_body_is_acknowledged_with_no_content()
    {
        await using var db = await TestDatabase.CreateAsync("045_AllabexWebNextCore/sql/login.sql", "075_AllabexPoibConnector/sql/poib.sql");
        await using var poib = await Stub.StartAsync(PoibServer.Create, "--AuthId", "gz", "--SecurityKey", "key");
        await using var host = await TorgiHost.StartAsync(null, "--Poib:BaseAddress", poib.Url, "--Poib:AuthId", "gz", "--Poib:SecurityKey", "key",
            "--Poib:ApiEnabled", "true", "--ConnectionProfiles:gz", "DataSourceType=PostgreSql;" + db.ConnectionString);

        // The content type is still application/json and only the body is empty, so the answer
        // depends on the empty body alone.
        var response = await host.Client.PostAsync("/api/poib/events", new StringContent("", System.Text.Encoding.UTF8, "application/json"));

        Assert.Equal(HttpStatusCode.NoContent, response.StatusCode);
    }
}
