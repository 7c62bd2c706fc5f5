using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

/// <summary>
/// Jobs of the audit host: a setting reset, a news item deleted, the signer's settings and the exchange, signed in as the other tests do.
/// </summary>
public sealed partial class ProgramTests
{
    /// <summary>
    /// A setting reset to every user (UserSettings-ResetPropertyAll): refused to a user who is not an administrator; an
    /// administrator (the user type's flag 1 in dbo.sys_users) drops every user's own value, the default applies again.
    /// </summary>
    [Fact]
    public Task SettingIsResetToAllUsersByTheAdministrator() => WithAppDatabase(
        "insert into dbo.sys_obj_props (obj_code, prop_code, name, data_type, default_value, orders) values ('ACT', 'PAGE_SIZE', 'Строк', 'N', '50', 1)", async (client, name) =>
    {
        var request = new { objCode = "ACT", propCode = "PAGE_SIZE" };
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        await Post(client, "UserSettings-Save", new { objCode = "ACT", propsList = new[] { new { Code = "PAGE_SIZE", Value = "100" } } });
        var refused = await client.PostAsJsonAsync("UserSettings-ResetPropertyAll", request);
        await using (var connection = new Npgsql.NpgsqlConnection($"Host={Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1"};Username={Environment.GetEnvironmentVariable("PGUSER") ?? "postgres"};Password={Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres"};Database={name}"))
        {
            await connection.OpenAsync();
            await new Npgsql.NpgsqlCommand("update dbo.sys_users set user_type = user_type | 1", connection).ExecuteNonQueryAsync();
        }
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var reset = await client.PostAsJsonAsync("UserSettings-ResetPropertyAll", request);
        var settings = await Post(client, "UserSettings-GetSettings", new { objCode = "ACT" });

        Assert.NotEqual(HttpStatusCode.OK, refused.StatusCode);
        Assert.Equal(HttpStatusCode.OK, reset.StatusCode);
        Assert.Contains("\"value\":\"50\"", settings);
    });

    /// <summary>
    /// The control panel's news (the news account's mailbox, 087/sql/mail.sql): a news item made and shown is deleted and gone.
    /// </summary>
    [Fact]
    public Task ControlPanelNewsItemIsDeleted() => WithAppDatabase(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../087_AllabexCore/sql/mail.sql"))
        + "; grant select, insert, update, delete on all tables in schema dbo to public; grant usage on all sequences in schema dbo to public", async (client, _) =>
    {
        await client.PostAsJsonAsync("CPanel/FormAdminCPLogin", new { login = "admin", password = "cp-secret" });
        await Post(client, "CPanel/CreateNews", new { key = "k", theme = "Обновление", body = "Версия 3.2" });
        var news = JsonNode.Parse(await client.GetStringAsync("CPanel/GetNews"))!["data"]!;
        var deleted = await Post(client, "CPanel/DeleteNews", new { key = "k", id = news[0]!["id"]!.GetValue<int>().ToString() });

        Assert.Equal("Обновление", news[0]!["theme"]!.GetValue<string>());
        Assert.Contains("\"result\":0", deleted);
        Assert.Contains("\"data\":[]", await client.GetStringAsync("CPanel/GetNews"));
    }, "--SystemSettings:Settings:AdminCPLogin=admin", "--SystemSettings:Settings:AdminCPPassword=cp-secret", "--SystemSettings:Settings:AdminCPAllowedIP=127.0.0.1",
        "--SystemSettings:DbNewsAccount={db}", "--SystemSettings:DbNewsPassword=secret");

    /// <summary>
    /// The signer's settings of the session's database (046/sql/sign.sql: the certificates' issuer filter, the days of warning
    /// before a certificate ends) and a document's data for signing (the text in the signing encoding, and as shown).
    /// </summary>
    [Fact]
    public Task SignerSettingsAndDataForSigningAreRead() => WithAppDatabase(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../046_AllabexWebNext/sql/sign.sql"))
        + "; select dbo.set_val('NASTR_EDS_ISSUER_FILTER', 'CHAR_VALUE', 'CN=УЦ'); select dbo.set_val('NASTR_EDS_DAYS_WARN_CERT_END', 'INT_VALUE', '10');"
        + " insert into dbo.sign_documents values ('PAY', '102', 'Платеж 102', null, false, null); grant select on all tables in schema dbo to public", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var settings = JsonNode.Parse(await Post(client, "SignXmlDoc/GetSettings", new { }))!;
        var data = JsonNode.Parse(await Post(client, "SignPlainDocWithImages/GetDataForSign", new { settings = new { ObjCode = "PAY", Links = "102" } }))!["data"]![0]!;

        Assert.Equal(("CN=УЦ", 10), (settings["issuerFilter"]!.GetValue<string>(), settings["numDaysWarnBeforeCertEnd"]!.GetValue<int>()));
        Assert.Equal(("z+vg8uXmIDEwMg==", "Платеж 102"), (data["data"]!.GetValue<string>(), data["viewData"]!.GetValue<string>())); // the text in Windows-1251
    });

    /// <summary>
    /// The exchange (047/sql/eod.sql): an uploaded file imported in the background (BeginImport), a document exported by the
    /// server with a report date, and the exchange service's folders of the database's settings.
    /// </summary>
    [Fact]
    public Task EodImportsInTheBackgroundExportsWithADateAndReadsServiceFolders() => WithAppDatabase(
        File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../047_AllabexWebNextEOD/sql/eod.sql"))
        + "; insert into dbo.eod_protocols values ('EXP', 'PAY', 1, 'Выгрузка', '{link}.xml', null, null, false, null), ('IMP', 'PAY', 2, 'Загрузка', null, '*.xml', null, false, null);"
        + " select dbo.set_val('NASTR_EOD_EXPORT_DIR', 'CHAR_VALUE', '/out'); grant select, insert, update on all tables in schema dbo to public", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var form = new MultipartFormDataContent { { new ByteArrayContent("<pay n=\"401\"/>"u8.ToArray()), "qqfile", "401.xml" } };
        await client.PostAsync("EODImport/UploadFile?qqfilename=401.xml&qqpartindex=0&qqtotalparts=1&taskId=t4", form);
        var begun = JsonNode.Parse(await Post(client, "EODImport/BeginImport", new { objCode = "PAY", importProtocolCode = "IMP", EodID = "e4", taskId = "t4", files = new[] { "401.xml" } }))!;
        var unload = Path.Combine(m_dataPath, "eod", "Unload");
        for (var i = 0; i < 100 && !(Directory.Exists(unload) && Directory.GetFiles(unload, "401.xml", SearchOption.AllDirectories).Length > 0); i++)
        {
            await Post(client, "EODExport/ExportByServerWithDate", new { exportDocumentObjects = new[] { new { ObjectCode = "PAY", Links = new[] { "401" } } }, eodId = "e5", target = 0, date = "2026-12-01T00:00:00" });
            await Task.Delay(100);
        }
        var folders = JsonNode.Parse(await Post(client, "EODImport/GetSettingsEodService", new { }))!;

        Assert.False(string.IsNullOrEmpty(begun["sessionId"]?.GetValue<string>()));
        Assert.Equal("<pay n=\"401\"/>", File.ReadAllText(Directory.GetFiles(unload, "401.xml", SearchOption.AllDirectories).First()));
        Assert.Equal("/out", folders["exportDirectory"]!.GetValue<string>());
    }, "--EOD:Root=" + Path.Combine(m_dataPath, "eod"));
}
