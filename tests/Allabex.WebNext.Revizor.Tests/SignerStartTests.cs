using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

public sealed partial class ProgramTests
{
    /// <summary>
    /// The signer's start on the generic controllers (Sign/Start, SignUfebs/Start, 046/sql/sign.sql) names a next step that
    /// answers: an XML document's SignedInfo at SignXmlDoc/PutHashToSignedInfo, a plain document's save at
    /// SignPlainDocWithImages/SaveSignaturesToDb (it named the starting controller, which has neither action: 404).
    /// </summary>
    [Fact]
    public Task SignerStartNamesANextStepThatAnswers() => WithAppDatabase(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../046_AllabexWebNext/sql/sign.sql"))
        + "; insert into dbo.sign_documents values ('PAY', '101', '<doc id=\"101\"/>', 'Платеж 101', true, null), ('PAY', '102', 'Платеж 102', null, false, null);"
        + " grant select, insert on all tables in schema dbo to public; grant usage on all sequences in schema dbo to public", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        async Task<HttpResponseMessage> Next(string start, string link, object body)
        {
            var step = JsonNode.Parse(await Post(client, start, new { objCode = "PAY", links = new[] { link }, settings = new { ObjCode = "PAY" } }))!;
            return await client.PostAsJsonAsync($"{step["controller"]}/{step["method"]}", body);
        }
        var put = await Next("Sign/Start", "101", new { objCode = "PAY", data = new[] { new { Link = "101", XmlSign = true, Certificate = new { signatureAlgOid = "1.2.840.10045.4.3.2" } } } });
        var saved = await Next("SignUfebs/Start", "102", new { objCode = "PAY", data = new[] { new { Link = "102", Signature = "c2ln" } } });

        Assert.Equal((HttpStatusCode.OK, HttpStatusCode.OK), (put.StatusCode, saved.StatusCode));
        Assert.Contains("102: подпись сохранена", await saved.Content.ReadAsStringAsync());
    });
}
