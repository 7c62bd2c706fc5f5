using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Modules.Tests;

/// <summary>
/// The bug tracker's (043) settings check of access, on the modules the 049 host registers (043, 044, 053, 067, 076).
/// </summary>
public class BugSettingsCheckAccessTests
{
    /// <summary>
    /// A tracker whose certificate is not trusted (self-signed) is told to the user with the tracker's address
    /// and what to do (043's client now fails such a call with SslPolicyException; it gave a bare failure).
    /// </summary>
    [Fact]
    public async Task BugSettings_CheckAccess_tells_of_a_tracker_certificate_that_is_not_trusted()
    {
        var pfx = Path.GetTempFileName();
        using (var key = RSA.Create(2048))
        using (var certificate = new CertificateRequest("CN=tracker", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1)))
            File.WriteAllBytes(pfx, certificate.Export(X509ContentType.Pfx, "t"));
        await using var tracker = BugzillaStub.BugzillaServer.Create(["--Kestrel:Endpoints:Https:Url=https://127.0.0.1:0",
            "--Kestrel:Endpoints:Https:Certificate:Path=" + pfx, "--Kestrel:Endpoints:Https:Certificate:Password=t"]);
        await tracker.StartAsync();
        File.Delete(pfx);
        await using var host = await TestHost.StartAsync(null, "--BugzillaService:Url=" + tracker.Urls.First());

        var response = await host.Client.GetAsync("BugSettings/CheckAccess");
        var error = JObject.Parse(await response.Content.ReadAsStringAsync());

        Assert.Equal(400, (int)response.StatusCode);
        Assert.StartsWith("Приложение пытается подключиться к узлу " + tracker.Urls.First(), (string)error["message"]);
        Assert.StartsWith("Устраните проблему", (string)error["recommendation"]);
    }
}
