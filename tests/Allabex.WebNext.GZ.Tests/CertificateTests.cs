/*
 * With no service account configured, checks that GetPromptRequirement answers "0" when the
 * NASTR_AUTO_ADD_AUTH_SERVICE setting row is absent and "1" when that row holds "1".
 */
namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// Whether the approval of users' certificates (GzAdministrationCertificateController) asks for the service account.
/// </summary>
public class CertificateTests
{
    [Theory]
    [InlineData(null, "0")]
    [InlineData("1", "1")]
    public async Task PromptRequirement_FollowsTheAutoAddSetting_WhenNoServiceAccountIsConfigured(string autoAdd, string prompt)
    {
        // A null autoAdd seeds nothing, so the first case has no row rather than an empty value.
        await using var host = await TorgiHost.StartAsync(autoAdd == null ? null
            : "insert into dbo.sys_obj_settings (obj_code, prop_code, value) values ('NASTR_ADD_PROPS', 'NASTR_AUTO_ADD_AUTH_SERVICE', @value)", [new Npgsql.NpgsqlParameter("value", autoAdd)]);

        var (status, text) = await host.PostAsync("/GzAdministrationCertificate/GetPromptRequirement", new { });

        Assert.Equal(200, status);
        Assert.Equal(prompt, text);
    }
}
