using System.Net.Http.Json;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

/// <summary>
/// The audit host's users' list read whole, with data made for the test.
/// </summary>
public sealed partial class ProgramTests
{
    /// <summary>
    /// The users' list (a dictionary's list, 045/sql/users_list.sql) opened and read whole at once (UsersList/LoadList):
    /// the request's identifier, bound as a document list's, was refused as not the dictionary's and no rows came.
    /// </summary>
    [Fact]
    public Task UsersListIsLoadedWhole() => WithAppDatabase(CoreSql("users_list.sql") + "; insert into dbo.users values (1, null, 'Ревизоры', true, false), (2, 1, 'Иванов', false, false)", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var list = await Post(client, "UsersList/LoadList", new { identifier = new { RelKey = "link", RelUp = "link_self", FilterData = new { SPName = "dbo.admin_users_groups", SPInputParams = new Dictionary<string, object> { ["@cMode"] = "ALL", ["@nUserId"] = 0 } } } });

        Assert.Contains("Иванов", list);
    });
}
