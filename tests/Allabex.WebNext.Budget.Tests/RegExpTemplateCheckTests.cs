/*
 * The tests start a budget host, run the dictionaries SQL script from the repository and seed two
 * primitives, where INVOICE refers to NUM through braces. They then call CheckTemplate with name,
 * value and objCode in the query string. They compare the success flag with either the built
 * pattern or the error message.
 */
namespace Allabex.WebNext.Budget.Tests;

/// <summary>
/// The regular-expression template check (RegExpTest/CheckTemplate) over the primitives dictionary
/// DICTIONARY_REGEXP_PRIMITIVES of 042/sql/regexp_dictionaries.sql.
/// </summary>
public class RegExpTemplateCheckTests
{
    /// <summary>
    /// The script runs before the primitives are inserted, and the host is handed to the caller,
    /// who disposes it.
    /// </summary>
    private static async Task<BudgetHost> StartAsync()
    {
        var host = await BudgetHost.StartAsync();
        await host.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(RepoRoot, "042_AllabexWebNextBudget/sql/regexp_dictionaries.sql")));
        await host.ExecuteAsync("insert into budget.regexp_primitives values (1, 'NUM', '\\d+'), (2, 'INVOICE', 'счет {NUM}');");
        return host;
    }

    [Fact]
    public async Task CheckTemplate_expands_the_primitives_of_the_dictionary()
    {
        await using var host = await StartAsync();

        // The value is escaped because it holds braces and spaces.
        var ok = await host.PostJsonAsync("/ocpb/RegExpTest/CheckTemplate?name=Оплата&value=" + Uri.EscapeDataString("По {INVOICE}") + "&objCode=DICTIONARY_REGEXP_TEMPLATES");
        var unknown = await host.PostJsonAsync("/ocpb/RegExpTest/CheckTemplate?name=Оплата&value=" + Uri.EscapeDataString("{SUM}") + "&objCode=DICTIONARY_REGEXP_TEMPLATES");

        // Worked case: "По {INVOICE}" turns INVOICE into the named group g0, and INVOICE's own
        // {NUM} becomes the non-capturing group (?:\d+).
        Assert.Equal((true, @"По (?<g0>счет (?:\d+))"), ((bool)ok["success"], (string)ok["pattern"]));
        Assert.Equal((false, "Примитив SUM не найден"), ((bool)unknown["success"], (string)unknown["message"]));
    }

    [Fact]
    public async Task CheckTemplate_of_a_primitive_refuses_a_reference_to_itself()
    {
        await using var host = await StartAsync();

        // NUM is checked with the value {INVOICE}, and INVOICE in turn refers to NUM, so the chain
        // returns to the primitive being checked.
        var result = await host.PostJsonAsync("/ocpb/RegExpTest/CheckTemplate?name=NUM&value=" + Uri.EscapeDataString("{INVOICE}") + "&objCode=DICTIONARY_REGEXP_PRIMITIVES");

        Assert.Equal((false, "Циклическая ссылка на примитив NUM"), ((bool)result["success"], (string)result["message"]));
    }

    /// <summary>
    /// Walks up the parent directories from the test binaries until one holds Allabex.sln.
    /// </summary>
    private static string RepoRoot
    {
        get
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Allabex.sln")))
                dir = dir.Parent;
            return dir.FullName;
        }
    }
}
