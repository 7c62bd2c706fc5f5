using System.Data;
using Allabex.Core.WebNext.Models.Cache;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// Approval of users' certificates (GzAdministrationCertificateController) over a kept list.
/// </summary>
public class CertificateTests
{
    [Fact]
    public async Task ApproveCert_ApprovesTheCheckedRowOfTheList_AndReportsIt()
    {
        await using var host = await TorgiHost.StartAsync("insert into dbo.user_certificates (user_name, cert_key) values ('petrov', 'MII=')");
        var table = new DataTable();
        table.Columns.Add("link", typeof(int));
        table.Columns.Add("user_name");
        table.Columns.Add("cert_key");
        table.Rows.Add(1, "petrov", "MII=");
        var (scope, storage) = host.Resolve<ISessionStorage>();
        using (scope)
            await storage.PutAsync(host.Session.ClientId, "certs", table);

        var (status, text) = await host.PostAsync("/GzAdministrationCertificate/ApproveCert", new { id = 0, cacheList = "certs" });

        Assert.Equal(200, status);
        Assert.Contains("petrov - сертификат подтвержден", (string)JObject.Parse(text)["htmlBody"]);
        Assert.Equal("approved", await host.Database.ScalarAsync("select state from dbo.user_certificates where link = 1"));
    }

    [Theory]
    [InlineData(null, "0")]
    [InlineData("1", "1")]
    public async Task PromptRequirement_FollowsTheAutoAddSetting_WhenNoServiceAccountIsConfigured(string autoAdd, string prompt)
    {
        await using var host = await TorgiHost.StartAsync(autoAdd == null ? null
            : $"insert into dbo.sys_obj_settings (obj_code, prop_code, value) values ('NASTR_ADD_PROPS', 'NASTR_AUTO_ADD_AUTH_SERVICE', '{autoAdd}')");

        var (status, text) = await host.PostAsync("/GzAdministrationCertificate/GetPromptRequirement", new { });

        Assert.Equal(200, status);
        Assert.Equal(prompt, text);
    }
}
