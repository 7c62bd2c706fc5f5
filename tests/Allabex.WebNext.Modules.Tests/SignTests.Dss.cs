/*
 * Drives the DSS endpoints of a host over the class's database, each test first signing the user
 * in with Sign/DssAuth. Results are checked on the client side: the hash against SHA-256 computed
 * locally, the package signatures through the platform's signature check, and the time stamp by
 * decoding the CMS signature.
 */
using System.Text;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.DbClient;
using Allabex.DbClient.Configuration;
using Allabex.Services.Common.SslPolicy;
using Allabex.WebNext.Crypto.WebSigner;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Modules.Tests;

/// <summary>
/// The signer's (046) DSS jobs, against the DSS stand-in: the sign-out (Sign/DssClearAuth),
/// after which the user's signing asks for a sign-in again, the hash of a text computed by the service
/// (Sign/DssHash), the signing of a package of texts (Sign/DssSignPackage), and the enhancement of a signature
/// with a time stamp (Sign/DssEnhance).
/// </summary>
public partial class SignTests
{
    [Fact]
    public async Task DssClearAuth_signs_the_user_out_of_DSS()
    {
        await using var host = await TestHost.StartAsync(m_db);
        Assert.Equal("true", await host.PostAsync("Sign/DssAuth", """{"user":"ivanov","password":"secret"}"""));
        // Signing works while signed in, so the later refusal comes from the sign-out.
        Assert.False(string.IsNullOrEmpty(await host.PostAsync("Sign/DssSign", """{"user":"ivanov","data":"Акт","signParams":{}}""")));

        await host.PostAsync("Sign/DssClearAuth", """{"user":"ivanov"}""");

        var refused = JObject.Parse(await host.PostAsync("Sign/DssSign", """{"user":"ivanov","data":"Акт","signParams":{}}"""));
        // The message is read under either casing of its key.
        Assert.Contains("не вошел", (string)refused["message"] ?? (string)refused["Message"]);
    }

    [Fact]
    public async Task DssHash_is_the_services_hash_of_the_text()
    {
        await using var host = await TestHost.StartAsync(m_db);
        Assert.Equal("true", await host.PostAsync("Sign/DssAuth", """{"user":"ivanov","password":"secret"}"""));

        // The OID names SHA-256. The answer is a JSON string, so its quotes are trimmed before
        // comparing it with the base64 SHA-256 of the text's ASCII bytes.
        var hash = await host.PostAsync("Sign/DssHash", """{"user":"ivanov","data":"Act 1","algOid":"2.16.840.1.101.3.4.2.1"}""");

        Assert.Equal(Convert.ToBase64String(System.Security.Cryptography.SHA256.HashData(Encoding.ASCII.GetBytes("Act 1"))), hash.Trim('"'));
    }

    [Fact]
    public async Task DssSignPackage_signs_each_text_of_the_package()
    {
        await using var host = await TestHost.StartAsync(m_db);
        Assert.Equal("true", await host.PostAsync("Sign/DssAuth", """{"user":"ivanov","password":"secret"}"""));

        var signatures = JArray.Parse(await host.PostAsync("Sign/DssSignPackage", """{"user":"ivanov","data":["Акт 1","Акт 2"],"signParams":{"CertInclude":2}}"""));

        // The static platform config takes the test database's login and password before the
        // settings adapter is built. The change holds for the whole process.
        CustomSettings<SystemSettings, PlatformConfigSection>.Config.AuthorizationAccountLogin = m_db.Settings.UserName;
        CustomSettings<SystemSettings, PlatformConfigSection>.Config.AuthorizationAccountPassword = m_db.Settings.Password;
        var settings = new SettingsAdapter(new AdapterContext(new DataSource(m_db.Settings), new DbAccessProvider()));
        // Gives the IsValid entry of the check's result, "True" or "False".
        async Task<string> Valid(string data, JToken signature) => (await CheckDataSign.CheckDataSignAsync(settings, new LocalDomainProxy(), new SqlClientSettings(m_db.Settings),
            new Dictionary<string, string> { ["data"] = data, ["signature"] = (string)signature, ["codePage"] = "1251" }, new ServerCertificateValidator()))["IsValid"];
        Assert.Equal(2, signatures.Count);
        // Signature 0 checked against 'Акт 2' must fail, so each signature covers only its own
        // text.
        Assert.Equal(("True", "True", "False"), (await Valid("Акт 1", signatures[0]), await Valid("Акт 2", signatures[1]), await Valid("Акт 2", signatures[0])));
    }

    [Fact]
    public async Task DssEnhance_adds_a_time_stamp_to_the_signature()
    {
        await using var host = await TestHost.StartAsync(m_db);
        Assert.Equal("true", await host.PostAsync("Sign/DssAuth", """{"user":"ivanov","password":"secret"}"""));
        var signature = await host.PostAsync("Sign/DssSign", """{"user":"ivanov","data":"Акт","signParams":{"CertInclude":2}}""");

        var enhanced = await host.PostAsync("Sign/DssEnhance", $$"""{"user":"ivanov","signParams":{"TspUrl":"http://tsp.local/tsp"},"signature":"{{signature.Trim('"')}}"}""");

        // Decodes the CMS and looks among the first signer's unsigned attributes for the signature
        // time-stamp token.
        static bool Stamped(string base64)
        {
            var cms = new System.Security.Cryptography.Pkcs.SignedCms();
            cms.Decode(Convert.FromBase64String(base64.Trim('"')));
            return cms.SignerInfos[0].UnsignedAttributes.Cast<System.Security.Cryptography.CryptographicAttributeObject>().Any(a => a.Oid.Value == "1.2.840.113549.1.9.16.2.14");
        }
        Assert.Equal((false, true), (Stamped(signature), Stamped(enhanced)));
    }
}
