/*
 * The tests seed parser primitives and templates straight into the database, reorder the
 * templates, load the outcome and feed it back with test strings to ParseTemplate. The loaded
 * outcome is the state passed between LoadOutcome and ParseTemplate.
 */
namespace Allabex.WebNext.Budget.Tests;

/// <summary>
/// RegExpTest: the templates and data primitives of the text parser, their order, and parsing test strings.
/// </summary>
public class RegExpTests
{
    /// <summary>
    /// INVOICE nests NUM, and its optional (у|а) lets "счету" match. DATE needs two, two and four
    /// digits separated by escaped dots.
    /// </summary>
    private const string Templates = """
        insert into budget.regexp_primitives values (1, 'NUM', '\d+'), (2, 'DATE', '\d{2}\.\d{2}\.\d{4}'), (3, 'INVOICE', 'счет(у|а)? {NUM}');
        insert into budget.regexp_templates values (1, 'Оплата', 'Оплата по {INVOICE} от {DATE}', 1), (2, 'Договор', 'По договору {NUM} от {DATE}', 2);
        """;

    [Fact]
    public async Task TemplatesAreLoadedOrderedAndParse()
    {
        await using var host = await BudgetHost.StartAsync();
        await host.ExecuteAsync(Templates);
        // After this call LoadOutcome lists Договор (id 2) before Оплата (id 1).
        await host.PostJsonAsync("/ocpb/RegExpTest/SaveOrders", new { templatesData = new[] { new[] { "1", "2" }, new[] { "2", "1" } } });
        var outcome = await host.PostJsonAsync("/ocpb/RegExpTest/LoadOutcome");
        Assert.Equal(["Договор", "Оплата"], outcome["data"]["templates"].Select(row => (string)row["name"]));

        var strings = new[] { "оплата по счету 12 от 01.03.2024", "По договору 7 от 02.03.2024", "Возврат" };
        // ParseTemplate receives the outcome just loaded, together with the strings.
        var result = (await host.PostJsonAsync("/ocpb/RegExpTest/ParseTemplate", new { testStrings = strings, outcome }))["table"];
        // The template column stays null on a match and reads "Не найден шаблон" otherwise. The
        // lowercase "оплата" is expected to match. The invoice and num columns are merged with ??
        // because each template fills only its own.
        Assert.Equal([(null, "счету 12", "01.03.2024"), (null, "7", "02.03.2024"), ("Не найден шаблон", null, null)],
            result.Select(row => ((string)row["template"], (string)row["invoice"] ?? (string)row["num"], (string)row["date"])));
    }

    [Fact]
    public async Task TemplateNamingAnUnknownPrimitiveFails()
    {
        await using var host = await BudgetHost.StartAsync();
        // Template 3 refers to SUM, which no primitive defines, so ParseTemplate fails with status
        // 500 and a JSON message.
        await host.ExecuteAsync(Templates + "insert into budget.regexp_templates values (3, 'Сбой', 'Сумма {SUM}', 0);");
        var outcome = await host.PostJsonAsync("/ocpb/RegExpTest/LoadOutcome");
        var (status, text) = await host.PostAsync("/ocpb/RegExpTest/ParseTemplate", new { testStrings = new[] { "Сумма 5" }, outcome });
        Assert.Equal((500, "Примитив SUM не найден"), (status, (string)Newtonsoft.Json.Linq.JToken.Parse(text)["message"]));
    }
}
