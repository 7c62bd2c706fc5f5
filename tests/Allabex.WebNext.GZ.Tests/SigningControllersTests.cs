using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// 046's signing controllers on the program's host (041 registers the signing adapter its data provider takes).
/// </summary>
public class SigningControllersTests
{
    /// <summary>
    /// A document's data is taken for signing (Sign/Start) and the signature put on it is saved (Sign/Sign, 046/sql/sign.sql).
    /// </summary>
    [Fact]
    public async Task Signing_TakesTheDocumentsData_AndSavesItsSignature()
    {
        var schema = await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "../../../../../046_AllabexWebNext/sql/sign.sql"));
        await using var host = await TorgiHost.StartAsync(schema + "insert into dbo.sign_documents values ('PAY', '102', 'Платеж 102', null, false, null);");

        var start = JObject.Parse((await host.PostAsync("Sign/Start", new { objCode = "PAY", links = new[] { "102" }, settings = new { ObjCode = "PAY" } })).Text);
        var item = (JObject)start["data"]!["data"]![0]!;
        item["signature"] = Convert.ToBase64String("stand-in signature"u8.ToArray());
        var (status, text) = await host.PostAsync("Sign/Sign", new { settings = new { ObjCode = "PAY" }, data = new[] { item } });

        Assert.Equal((200, 0), (status, (int)JObject.Parse(text)["result"]));
        Assert.Equal(1L, await host.Database.ScalarAsync("select count(*) from dbo.sign_signatures where obj_code = 'PAY' and link = '102'"));
    }
}
