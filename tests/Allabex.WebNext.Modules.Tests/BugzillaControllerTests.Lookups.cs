/*
 * Each lookup posts a JSON body to a Bugzilla action on the host built in InitializeAsync and
 * checks the data the tracker stub serves. It uses the host from the other part of this class;
 * xUnit builds a fresh instance, and so a fresh host and tracker, for every test.
 */
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Modules.Tests;

/// <summary>
/// The bug tracker's (043) look-ups, against the tracker stand-in: products, one product's
/// components and versions, users, and the default assignee of a component.
/// </summary>
public partial class BugzillaControllerTests
{
    [Fact]
    public async Task Products_of_the_tracker_are_listed()
    {
        var products = JObject.Parse(await m_host.PostAsync("Bugzilla/GetBugzillaProducts", "{}"))["products"]!;

        // Equal compares sequences, so the product order matters as well as the pairs.
        Assert.Equal([(1, "Бюджет"), (2, "Госзакупки")], products.Select(p => ((int)p["id"], (string)p["name"])));
    }

    [Fact]
    public async Task Product_gives_its_components_versions_and_milestones()
    {
        // Product 1's components, versions and milestones come back in one object.
        var cvm = JObject.Parse(await m_host.PostAsync("Bugzilla/GetProductCvm", """{"id":1}"""));

        Assert.Equal(["Web-клиент", "Отчеты"], cvm["components"]!.Select(c => (string)c["name"]));
        Assert.Equal(["25.01", "25.02"], cvm["versions"]!.Values<string>());
        Assert.Equal(["2025"], cvm["milestones"]!.Values<string>());
    }

    [Fact]
    public async Task Users_of_the_tracker_are_listed()
    {
        var users = JObject.Parse(await m_host.PostAsync("Bugzilla/GetBugzillaUsers", "{}"))["users"]!;

        // One user is matched on id, login and extern id; the count below covers the whole list.
        Assert.Contains(users, u => (int)u["user_id"] == 100 && (string)u["login_name"] == "ivanov@corp.example" && (string)u["extern_id"] == "S-1-100");
        Assert.Equal(4, users.Count());
    }

    [Fact]
    public async Task Default_assignee_is_the_initial_owner_of_the_component()
    {
        // Product 1, component 11 resolves to user 101, that component's initial owner.
        var user = JObject.Parse(await m_host.PostAsync("Bugzilla/GetComponentDefaultAssignee", """{"productId":1,"componentId":11}"""));

        Assert.Equal((101, "Петров П.П."), ((int)user["user_id"], (string)user["real_name"]));
    }

    [Fact]
    public async Task Access_users_and_the_reporter_of_the_session_come_from_the_tracker()
    {
        Assert.True((bool)JObject.Parse(await m_host.PostAsync("Bugzilla/CheckAccess", "{}"))["hasAccess"]);
        Assert.True((bool)JObject.Parse(await m_host.PostAsync("BugSettings/CheckAccess", "{}"))["hasAccess"]);
        Assert.Equal(4, JArray.Parse(await m_host.PostAsync("Bugzilla/GetUsers", "{}")).Count);
        // GetReporter answers the plain id 100, the same tracker user GetBugzillaUsers lists for
        // the session's login.
        Assert.Equal("100", await m_host.PostAsync("Bugzilla/GetReporter", "{}"));
    }
}
