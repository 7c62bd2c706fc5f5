using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

public sealed partial class ProgramTests
{
    /// <summary>
    /// The users' list opened with the client's filters on the default list cache (SQLite) and paged: only the rows
    /// the filters keep, a union of two conditions among them (050's SqlFilterStringBuilder refused the SQLite cache's type, and
    /// the list answered 500; a number's "contains" came in PostgreSQL's cast; the filters' operator was read as "Type", so
    /// every filter was "equals").
    /// </summary>
    [Fact]
    public Task UsersListIsOpenedFilteredOnTheSqliteCache() => WithAppDatabase(CoreSql("users_list.sql")
        + "; insert into dbo.users values (1, null, 'Ревизоры', true, false), (2, 1, 'Иванов', false, false), (3, 1, 'Петров', false, false)", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var opened = JsonNode.Parse(await Post(client, "Init", new { identifier = new { Mode = "Full" }, filtersUnion = "or",
            filters = "[{\"property\":\"name\",\"operator\":\"Contains\",\"value\":\"ив\"}, {\"property\":\"link\",\"operator\":\"Union\",\"subFiltersUnion\":\"and\","
                + "\"subFilters\":[{\"property\":\"link\",\"operator\":\"Contains\",\"value\":\"3\"}, {\"property\":\"link\",\"operator\":\"LessThan\",\"value\":\"4\"}]}]" }))!;
        var rows = JsonNode.Parse(await Post(client, "UsersList/Load", new { cache = opened["idCache"]!.GetValue<string>(), start = 0, limit = 5 }))!["rows"]!.AsArray();

        Assert.Equal(["Иванов", "Петров"], rows.Select(row => row!["name"]!.GetValue<string>()));
    });
}
