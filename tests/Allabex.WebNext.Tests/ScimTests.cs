/*
 * Drives the SCIM user and group endpoints end to end against a running host. The user and group
 * tests seed two groups into a scratch database and point the host at it. One test creates a user,
 * finds it by filter, changes it and deletes it in sequence, so each step depends on the state the
 * previous one left. The filter test starts a host with no database setting and expects every
 * unreadable filter to get 400.
 */
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Tests;

public class ScimTests
{
    private static readonly string[] Settings = ["--Scim:Allow=true", "--Scim:AuthType=Basic", "--Scim:AuthBasic=idm:secret"];

    private static StringContent Json(string json) => new(json, Encoding.UTF8, "application/json");

    [Fact]
    public async Task Users_are_created_found_changed_and_deleted_with_their_groups()
    {
        await using var db = await TestDatabase.CreateAsync("089_AllabexScim/sql/scim.sql");
        await db.ExecuteAsync("insert into app_groups values ('ADM', 'Администраторы'), ('OPR', 'Операторы')");
        await using var host = await TestHost.StartAsync([.. Settings, "--ConnectionStrings:Application=" + db.ConnectionString]);
        host.Client.UseBasic("idm", "secret");

        var created = await host.Client.PostAsync("api/scim/users", Json(
            """{"userName":"petrov","name":{"formatted":"Петров П.П."},"active":true,"groups":[{"value":"OPR"}],"emails":[{"value":"p@x.ru"}]}"""));
        Assert.Equal(HttpStatusCode.Created, created.StatusCode);

        // EscapeDataString keeps the filter in one query value, so userName eq "x" is sent as
        // userName%20eq%20%22x%22.
        var found = JObject.Parse(await host.Client.GetStringAsync("api/scim/users?filter=" + Uri.EscapeDataString("userName eq \"petrov\"")));
        // The created user was sent only the group code, so the display name checked here has to
        // come from the seeded groups.
        Assert.Equal("Операторы", (string)found["Resources"]![0]!["groups"]![0]!["display"]);

        // The PUT changes userName, active and groups at once, and the assertion below expects the
        // id to follow the new userName.
        var changed = JObject.Parse(await (await host.Client.PutAsync("api/scim/users/petrov", Json(
            """{"userName":"petrov2","active":false,"groups":[{"value":"ADM"}]}"""))).Content.ReadAsStringAsync());
        Assert.Equal(("petrov2", false, "ADM"), ((string)changed["id"], (bool)changed["active"]!, (string)changed["groups"]![0]!["value"]));

        // Deleting twice checks that the first call really removed the user: the second finds
        // nothing and must get 404.
        Assert.Equal(HttpStatusCode.OK, (await host.Client.DeleteAsync("api/scim/users/petrov2")).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await host.Client.DeleteAsync("api/scim/users/petrov2")).StatusCode);
    }

    [Fact]
    public async Task Groups_are_listed_and_read_by_id()
    {
        await using var db = await TestDatabase.CreateAsync("089_AllabexScim/sql/scim.sql");
        await db.ExecuteAsync("insert into app_groups values ('ADM', 'Администраторы'), ('OPR', 'Операторы')");
        await using var host = await TestHost.StartAsync([.. Settings, "--ConnectionStrings:Application=" + db.ConnectionString]);
        host.Client.UseBasic("idm", "secret");

        var all = JObject.Parse(await host.Client.GetStringAsync("api/scim/groups"));
        var one = JObject.Parse(await host.Client.GetStringAsync("api/scim/groups/OPR"));

        // The list must hold exactly these two ids, in this order.
        Assert.Equal(["ADM", "OPR"], all["Resources"]!.Select(g => (string)g["id"]));
        Assert.Equal("Операторы", (string)one["displayName"]);
    }

    /// <summary>
    /// Each case breaks one part of the filter: the value has no quotes, the attribute is title, or
    /// the operator is gt.
    /// </summary>
    [Theory]
    [InlineData("userName eq petrov")]
    [InlineData("title eq \"x\"")]
    [InlineData("userName gt \"x\"")]
    public async Task Filter_that_cannot_be_read_is_answered_with_bad_request(string filter)
    {
        await using var host = await TestHost.StartAsync(Settings);
        host.Client.UseBasic("idm", "secret");

        var response = await host.Client.GetAsync("api/scim/users?filter=" + Uri.EscapeDataString(filter));

        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
    }
}
