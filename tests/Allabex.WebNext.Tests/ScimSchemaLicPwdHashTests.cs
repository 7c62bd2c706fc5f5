/*
 * Checks three SCIM endpoints through a running host: the schema list, the application complex and
 * setting a user's password hash. Each test starts its own host with SCIM enabled under Basic
 * authentication. The two tests that touch data first build a scratch database from the SCIM
 * schema script and seed one row. Only then do they start the host with that database's connection
 * string, so the row is already there when the host reads it.
 */
using System.Text;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Tests;

/// <summary>
/// The SCIM connector's (076) jobs: the extension schemas, the application complex and
/// the password hash of a user, through the host.
/// </summary>
public class ScimSchemaLicPwdHashTests
{
    /// <summary>
    /// Turns SCIM on with Basic authentication and sets the one credential pair that UseBasic later
    /// sends.
    /// </summary>
    private static readonly string[] Settings = ["--Scim:Allow=true", "--Scim:AuthType=Basic", "--Scim:AuthBasic=idm:secret"];

    [Fact]
    public async Task Schemas_list_the_user_extension_attributes()
    {
        await using var host = await TestHost.StartAsync(Settings);
        host.Client.UseBasic("idm", "secret");

        // Single throws unless Resources holds exactly one schema, so any further resource type
        // fails this test.
        var schema = JObject.Parse(await host.Client.GetStringAsync("api/scim/schemas"))["Resources"]!.Single();

        Assert.Equal("/Users", (string)schema["endpoint"]);
        // The names are compared in order, so the user extension must list exactly these two
        // attributes, note before certId.
        Assert.Equal(["note", "certId"], schema["attributes"]!.Select(a => (string)a["name"]));
    }

    [Fact]
    public async Task Lic_answers_the_complex_of_the_application()
    {
        await using var db = await TestDatabase.CreateAsync("089_AllabexScim/sql/scim.sql");
        await db.ExecuteAsync("insert into app_complex values (50)");
        await using var host = await TestHost.StartAsync([.. Settings, "--ConnectionStrings:Application=" + db.ConnectionString]);
        host.Client.UseBasic("idm", "secret");

        var application = JObject.Parse(await host.Client.GetStringAsync("api/scim/lic"));

        Assert.Equal(50, (int)application["id"]);
    }

    [Fact]
    public async Task PwdHash_sets_the_password_hash_of_the_user()
    {
        await using var db = await TestDatabase.CreateAsync("089_AllabexScim/sql/scim.sql");
        await db.ExecuteAsync("insert into app_users (loginame) values ('petrov')");
        await using var host = await TestHost.StartAsync([.. Settings, "--ConnectionStrings:Application=" + db.ConnectionString]);
        host.Client.UseBasic("idm", "secret");

        // The body is a JSON string literal with its quotes, so the endpoint receives the hash as
        // a JSON string value rather than raw text.
        var response = await host.Client.PutAsync("api/scim/users/PwdHash/petrov", new StringContent("\"0xABCD\"", Encoding.UTF8, "application/json"));
        response.EnsureSuccessStatusCode();

        // Reading the user back checks that the hash was stored, not only accepted.
        var user = JObject.Parse(await host.Client.GetStringAsync("api/scim/users/petrov"));
        Assert.Equal("0xABCD", (string)user["passwordHash"]);
    }
}
