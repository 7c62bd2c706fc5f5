using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

public sealed partial class ProgramTests
{
    /// <summary>
    /// The print service's list operation (051's PrintService) on a list the core opened into the list cache:
    /// the operations of its checked rows are closed.
    /// </summary>
    [Fact]
    public Task CheckedRowsOfAnOpenedListHaveTheirOperationsClosed() => WithAppDatabase(
        File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../045_AllabexWebNextCore/sql/users_list.sql")) + ";"
        + File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../051_AllabexWebNextReports/sql/svod_print.sql"))
        + "; insert into dbo.users values (1, null, 'Ревизоры', true, false), (2, 1, 'Иванов', false, false), (3, 1, 'Петров', false, false);"
        + " insert into dbo.svod_operations values ('USERS', 2, false), ('USERS', 3, false); grant select, update on all tables in schema dbo to public", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var opened = JsonNode.Parse(await (await client.PostAsJsonAsync("Init", new { identifier = new { Mode = "Full" }, checkedOnClient = "[{\"link\":3}]" })).Content.ReadAsStringAsync())!;

        var closed = await (await client.PostAsync($"PrintService/ServiceCloseOperations?cache={opened["idCache"]!.GetValue<string>()}&objCode=USERS", null)).Content.ReadAsStringAsync();

        Assert.Equal(["3"], JsonNode.Parse(closed)!["links"]!.AsArray().Select(link => link!.GetValue<string>()));
    }, "--ListCache:SqlCache=DataSourceType=SQLite;Data Source=" + Path.Combine(m_dataPath, "listcache.db3"));

    /// <summary>
    /// A tree (051's PrintTree/PrintCachedTree) printed of a list the core opened into the list cache: the chosen
    /// row and its parents, by the list's own and parent links.
    /// </summary>
    [Fact]
    public Task TreeOfAnOpenedListIsPrinted() => WithAppDatabase(
        File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../045_AllabexWebNextCore/sql/users_list.sql")) + ";"
        + File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../051_AllabexWebNextReports/sql/print_templates.sql")) + ";"
        + File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../051_AllabexWebNextReports/sql/reports.sql"))
        + "; insert into dbo.users values (1, null, 'Ревизоры', true, false), (2, 1, 'Иванов', false, false), (3, 1, 'Петров', false, false);"
        + " insert into print_template_files values ('rep_relation.xlt', convert_to('{first}\n[data]\n{pos}:{name}\n[/data]\n', 'UTF8')); grant select on all tables in schema public to public", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var opened = JsonNode.Parse(await (await client.PostAsJsonAsync("Init", new { identifier = new { Mode = "Full" } })).Content.ReadAsStringAsync())!;

        var printed = JsonNode.Parse(await (await client.PostAsJsonAsync("PrintTree/PrintCachedTree", new { cache = opened["idCache"]!.GetValue<string>(), rkey = "link", rup = "link_self",
            links = new[] { "3" }, title = "Пользователи", reportTemplateArgs = new { ObjCode = "USERS" } })).Content.ReadAsStringAsync())!["result"]![0]!.GetValue<string>();

        Assert.Equal("Пользователи\n0:Ревизоры\n1:Петров\n", File.ReadAllText(Directory.GetFiles(m_dataPath, Path.GetFileName(printed), SearchOption.AllDirectories).Single()));
    }, "--ListCache:SqlCache=DataSourceType=SQLite;Data Source=" + Path.Combine(m_dataPath, "listcache.db3"));
}
