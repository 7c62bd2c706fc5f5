/*
 * Loads an account's state, forms payment documents from chosen postings, computes account states
 * over a period and reads variant and operation trees. Postings seeds three postings and variable
 * definitions whose parent links build the form trees. Each test starts its own host, so rows and
 * cache entries never carry over.
 */
namespace Allabex.WebNext.Budget.Tests;

/// <summary>
/// AccState: the state of a budget account (with the variables of its form as a tree), documents formed
/// from its postings, the calculated state of the accounts, and the account's variant; DispenseVariant
/// and the operation tree, whose variables and operations come as trees too.
/// </summary>
public class AccStateTests
{
    /// <summary>
    /// Variable 2 names variable 1 as its parent, which gives the one-child tree asserted below.
    /// </summary>
    private const string Postings = """
        insert into budget.postings values (1, '2024-01-10', 10, 20, '20110', 500), (2, '2024-02-05', 10, 20, '20110', -120), (3, '2024-03-01', 10, null, '20120', 40);
        insert into budget.variables values ('DOCUMENTS_ACCSTATE', 1, null, 'ACC', 'Счет'), ('DOCUMENTS_ACCSTATE', 2, 1, 'REST', 'Остаток'),
                                            ('DOCUMENTS_DISPENSE_VARIANT', 5, null, 'SUM', 'Сумма к распределению');
        """;

    [Fact]
    public async Task StateOfAnAccountAndDocumentsFormedFromIt()
    {
        await using var host = await BudgetHost.StartAsync();
        await host.ExecuteAsync(Postings);
        var loaded = await host.PostJsonAsync("/AccState/LoadOutcome", new { identifier = new { ObjectCode = "DOCUMENTS_ACCSTATE", Link = "10" } });
        var field = loaded["fields"].Single();
        Assert.Equal(("Счет", "Остаток"), ((string)field["text"], (string)field["children"].Single()["text"]));
        Assert.Empty(loaded["documentOutcome"]["data"]["variables"]);
        Assert.Equal(3, loaded["documentOutcome"]["data"]["postings"].Count());

        // Two postings chosen: the template row is copied for each of them and gets its posting's details.
        var data = loaded["documentOutcome"]["data"];
        // Only the first two postings are kept, so two documents are formed.
        data["postings"] = new Newtonsoft.Json.Linq.JArray(data["postings"].Take(2));
        var formed = await host.PostJsonAsync("/AccState/FormDocument", new { identifier = new { DocumentEditOutcome = new { Data = data } }, objCodeForm = "DOCUMENTS_PAY" });
        // Each document takes its posting's amount, 500 and -120. The payee comes from
        // correspondent 20, which both postings reference.
        Assert.Equal([("DOCUMENTS_PAY", 500m, "ООО Ромашка"), ("DOCUMENTS_PAY", -120m, "ООО Ромашка")],
            formed["data"]["documents"].Select(row => ((string)row["obj_code"], (decimal)row["amount"], (string)row["payee"])));

        Assert.Equal("Обычный", (await host.PostAsync("/AccState/GetVariant?account=10")).Text);
    }

    [Fact]
    public async Task CalculatedStateIsCachedOnlyWhenItHasRows()
    {
        await using var host = await BudgetHost.StartAsync();
        // With no postings the calculation has no rows, and no cache id comes back.
        var empty = await host.PostJsonAsync("/AccState/CalcAccState", new { identifier = new { BeginDate = "1970-01-01T00:00:00" } });
        Assert.Null((string)empty["id"]);

        await host.ExecuteAsync(Postings);
        // 01.01.1970 stands for a day without a date: the state counts from the first posting.
        var state = await host.PostJsonAsync("/AccState/CalcAccState", new { identifier = new { BeginDate = "1970-01-01T00:00:00", EndDate = "2024-02-28T00:00:00" } });
        var row = state["data"]["acc_state"].Single();
        // Only postings up to 28 February count. Debit is 500 and credit 120, from the -120
        // posting, so the rest is 0 + 500 - 120 = 380. The March posting falls outside the period.
        Assert.Equal((0m, 500m, 120m, 380m), ((decimal)row["rest_begin"], (decimal)row["debit"], (decimal)row["credit"], (decimal)row["rest_end"]));
        var cache = host.App.Services.GetService(typeof(Allabex.Core.WebNext.Models.Cache.ICacheStorage)) as Allabex.Core.WebNext.Models.Cache.ICacheStorage;
        // A result that has rows is stored under the session's client id and the returned id.
        Assert.True(cache.ContainsKey(host.Session.ClientId, (string)state["id"]));
    }

    [Fact]
    public async Task VariantAndOperationTrees()
    {
        await using var host = await BudgetHost.StartAsync();
        await host.ExecuteAsync(Postings + """
            insert into budget.dispense_variants values (1, 'Поровну', 1);
            insert into budget.dispense_variant_lines values (1, 1, 10, 0.5), (2, 1, 11, 0.5);
            insert into budget.operations values ('DOCUMENTS_PAY', 1, null, '01', 'Выплаты'), ('DOCUMENTS_PAY', 2, 1, '0101', 'Заработная плата');
            """);
        var variant = await host.PostJsonAsync("/DispenseVariant/LoadOutcome", new { identifier = new { ObjectCode = "DOCUMENTS_DISPENSE_VARIANT", Link = "1" } });
        // The tree holds the single DOCUMENTS_DISPENSE_VARIANT variable.
        Assert.Equal("Сумма к распределению", (string)variant["treeNodes"].Single()["text"]);
        Assert.Equal(2, variant["outcome"]["data"]["lines"].Count());

        var operations = await host.PostJsonAsync("/BudgetService/OperationTree", new { identifier = new { ObjectCode = "DOCUMENTS_PAY" } });
        // Operation 1 has a child, so it is not a leaf; its child 0101 is one.
        Assert.Equal(("Выплаты", false, "0101", true), ((string)operations[0]["text"], (bool)operations[0]["leaf"], (string)operations[0]["children"][0]["code"], (bool)operations[0]["children"][0]["leaf"]));

        // The answer lists the stored attributes, so the value written for document 30 is read
        // back.
        var attr = await host.PostJsonAsync("/BudgetService/SetAddAttr", new { identifier = new { ObjectCode = "DOCUMENTS_PAY", Links = new[] { "30" }, Name = "OKTMO", Value = "45000000" } });
        Assert.Equal("45000000", (string)attr.Single()["value"]);
    }
}
