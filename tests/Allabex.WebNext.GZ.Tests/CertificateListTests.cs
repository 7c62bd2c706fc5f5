using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// The certificates' list opened through GzList/Init (DocumentListAdapter runs the list procedure of the
/// object USER_CERT) and the approval of its row by GzAdministrationCertificate/ApproveCert.
/// </summary>
public class CertificateListTests
{
    [Fact]
    public async Task CertificateList_OpenedByItsObject_IsApprovedByTheRowOfTheRequest()
    {
        await using var host = await TorgiHost.StartAsync("insert into dbo.user_certificates (user_name, cert_key) values ('ivanov', 'MII='), ('petrov', 'MII=')");

        var (listStatus, list) = await host.PostAsync("/GzList/Init", new { identifier = new { ObjectCode = "USER_CERT" }, clientListId = "certs" });
        var (status, text) = await host.PostAsync("/GzAdministrationCertificate/ApproveCert", new { id = 1, cacheList = "certs" });

        Assert.True(listStatus == 200, list);
        Assert.Equal(2, (int)JObject.Parse(list)["totalCount"]);
        Assert.True(status == 200, text);
        Assert.Equal("<br>petrov - сертификат подтвержден", (string)JObject.Parse(text)["htmlBody"]);
        Assert.Equal("new approved", await host.Database.ScalarAsync("select string_agg(state, ' ' order by link) from dbo.user_certificates"));
    }

    /// <summary>
    /// A request without the list's key is declined before any list is read; an object with no list
    /// procedure opens no list.
    /// </summary>
    [Fact]
    public async Task ApproveCert_WithoutTheListsKey_And_ListOfAnObjectWithoutListProcedure_AreErrors()
    {
        await using var host = await TorgiHost.StartAsync();

        var (approveStatus, _) = await host.PostAsync("/GzAdministrationCertificate/ApproveCert", new { id = 0 });
        var (_, list) = await host.PostAsync("/GzList/Init", new { identifier = new { ObjectCode = "NO_SUCH_LIST" }, clientListId = "x" });

        Assert.Equal(422, approveStatus);
        Assert.Contains("Список NO_SUCH_LIST не найден", list);
    }
}

/// <summary>
/// Rows checked on the client when the list is opened are the checked rows a later operation reads,
/// whatever marks column the identifier's filter data names (088's ListProvider).
/// </summary>
public class CertificateListCheckedTests
{
    [Fact]
    public async Task RowsCheckedWhenOpened_AreApproved()
    {
        await using var host = await TorgiHost.StartAsync("insert into dbo.user_certificates (user_name, cert_key) values ('ivanov', 'MII='), ('petrov', 'MII=')");

        var (listStatus, list) = await host.PostAsync("/GzList/Init", new
        {
            identifier = new { ObjectCode = "USER_CERT", FilterData = new { ColumnChecked = "" } },
            clientListId = "certs",
            checkedOnClient = "[{\"user_name\":\"petrov\"}]"
        });
        var (status, text) = await host.PostAsync("/GzAdministrationCertificate/ApproveCert", new { cacheList = "certs" });

        Assert.True(listStatus == 200, list);
        Assert.True(status == 200, text);
        Assert.Equal("new approved", await host.Database.ScalarAsync("select string_agg(state, ' ' order by link) from dbo.user_certificates"));
    }
}
