using System.Text;
using System.Text.Json.Nodes;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

public sealed partial class ProgramTests
{
    /// <summary>
    /// 046's crypto plug-in download on the host: the newest build of the plug-in in the web root's
    /// CryptoModules folder (setting "webroot") is named to a client without a session.
    /// </summary>
    [Fact]
    public async Task CryptoModuleVersionIsFoundInTheWebRoot()
    {
        var web = Directory.CreateDirectory(Path.Combine(m_dataPath, "web", "CryptoModules")).Parent!.FullName;
        foreach (var version in new[] { "1.9.0", "1.10.2" })
            File.WriteAllText(Path.Combine(web, "CryptoModules", $"Allabex.CryptoModule_{version}_win_x64.exe"), version);
        var port = FreePort();
        using var process = StartHost(port, "--webroot=" + web);
        using var client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}") };
        HttpResponseMessage response = null;
        for (var i = 0; i < 120 && response == null && !process.HasExited; i++)
        {
            try { response = await client.PostAsync("CryptoModule/GetVersion", new StringContent("{\"os\":\"win\",\"arch\":\"x64\",\"ext\":\"exe\"}", Encoding.UTF8, "application/json")); }
            catch (HttpRequestException) { await Task.Delay(500); }
        }
        kill(process.Id, 15);
        process.WaitForExit(30000);

        Assert.Equal("1.10.2", JsonNode.Parse(await response!.Content.ReadAsStringAsync())!["version"]!.GetValue<string>());
    }
}
