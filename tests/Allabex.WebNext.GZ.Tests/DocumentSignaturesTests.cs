using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// The signing module 049 joins (046) on the program's host (042's run on it in
/// Allabex.WebNext.Budget.Tests, whose host is 049's TorgiWebAppBuilder).
/// </summary>
public class DocumentSignaturesTests
{
    private static string Sql(string file) => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../", file));

    /// <summary>
    /// The signatures already put on a document are read back with its text (Sign/GetOpenData, 046/sql/sign.sql).
    /// </summary>
    [Fact]
    public async Task SignaturesPutOnADocument_AreReadBack()
    {
        await using var host = await TorgiHost.StartAsync(Sql("046_AllabexWebNext/sql/sign.sql") + """
            insert into dbo.sign_documents values ('PAY', '102', 'Платеж 102', null, false, null);
            insert into dbo.sign_signatures (obj_code, link, signature, signed_info_type, cert_serial, hash_alg_oid) values ('PAY', '102', 'c2ln', 1, 'AB01', '1.2.643.7.1.1.2.2');
            """);

        var (status, text) = await host.PostAsync("/Sign/GetOpenData", new { objCode = "PAY", links = new[] { "102", "103" } });

        Assert.True(status == 200, text);
        var item = JObject.Parse(text)["data"]!.Single();
        Assert.Equal(("102", "Платеж 102", "c2ln", "AB01"), ((string)item["link"], (string)item["data"], (string)item["signature"], (string)item["serial"]));
    }
}
