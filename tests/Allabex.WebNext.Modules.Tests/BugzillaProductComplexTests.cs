/*
 * Checks that Bugzilla/GetProducts pairs each product the tracker server lists with the
 * dbo.prog_komplex row whose b_product_name equals its name. The tracker runs on a free loopback
 * port, and the host is given its bound address.
 */
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Modules.Tests;

/// <summary>
/// The tracker's products tied to the application's dictionary of software complexes (Bugzilla/GetProducts over
/// DICTIONARY_PROG_KOMPLEX of 043/sql/prog_komplex.sql), against the tracker stand-in.
/// </summary>
public class BugzillaProductComplexTests
{
    [Fact]
    public async Task Products_get_the_link_of_the_complex_named_after_them()
    {
        await using var tracker = BugzillaStub.BugzillaServer.Create(["--urls", "http://127.0.0.1:0"]);
        await tracker.StartAsync();
        await using var db = await TestDatabase.CreateAsync("087_AllabexCore/sql/objects.sql", "043_AllabexWebNextBugzilla/sql/prog_komplex.sql");
        await db.ExecuteAsync("insert into dbo.prog_komplex (link, name, b_product_name) values (5, 'Исполнение бюджета', 'Бюджет'), (6, 'Зарплата', 'Кадры')");
        await using var host = await TestHost.StartAsync(db, "--BugzillaService:Url=" + tracker.Urls.First());

        var products = JArray.Parse(await host.PostAsync("Bugzilla/GetProducts", "{}"));

        // Бюджет matches row 5 and takes its link. Госзакупки matches no row, so it gets link 0
        // and a null bugzillaName. Row 6 is named after no listed product and adds nothing.
        Assert.Equal([("Бюджет", 5, "Бюджет"), ("Госзакупки", 0, null)],
            products.Select(p => ((string)p["name"], (int)p["link"], (string)p["bugzillaName"])));
    }
}
