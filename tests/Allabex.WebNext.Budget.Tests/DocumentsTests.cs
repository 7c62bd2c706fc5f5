/*
 * Calls the document endpoints with seeded rows and checks the JSON answers and, through
 * ScalarAsync, what reached the database. Saving endpoints answer a result code, 0 on success;
 * refusals and partial failures come back with another code and a message or HTML body. The
 * primary image test makes a round trip: form the images, read one, change two fields, save it and
 * read it back as XML.
 */
namespace Allabex.WebNext.Budget.Tests;

/// <summary>
/// Documents: KBK codes and sums, document numbers, template names, primary payment document images,
/// the automat's control rules and the extra attributes (AddData).
/// </summary>
public class DocumentsTests
{
    [Fact]
    public async Task KbkOpenDataAndSums()
    {
        await using var host = await BudgetHost.StartAsync();
        await host.ExecuteAsync("""
            insert into budget.kbk (link, budget_link, kvsr, kfsr, kcsr, kvr, kosgu, name, br_sum, lbo_sum) values
                (1, 1, '001', '0104', '0100000000', '244', '226', 'Услуги', 100, 30), (2, 1, '001', '0104', '0200000000', '244', '226', 'Работы', 50, 50),
                (3, 2, '001', '0104', '0100000000', '244', '226', 'Район', 999, 0)
            """);
        // The identifier narrows by budget and by the KBK parts given; only row 1 matches budget
        // 1, kvsr 001 and kcsr 0100000000.
        var identifier = new { ObjectCode = "DICT_KBK", BudgetLink = 1, Kbk = new { kvsr = "001", kcsr = "0100000000" } };
        var open = await host.PostJsonAsync("/KBK/GetOpenData", new { identifier });
        Assert.Equal("Услуги", (string)open["data"]["table1"].Single()["name"]);
        var sums = (await host.PostJsonAsync("/KBK/DocBRLBOSums", new { identifier = new { BudgetLink = 1 } }))["value"]["table1"][0];
        // Trace: budget 1's rows sum to br 100 + 50 = 150 and lbo 30 + 50 = 80, and rest is 150 -
        // 80 = 70; row 3 of budget 2 is left out.
        Assert.Equal((150m, 80m, 70m), ((decimal)sums["br_sum"], (decimal)sums["lbo_sum"], (decimal)sums["rest"]));
    }

    [Fact]
    public async Task DocNumberAndTemplateName()
    {
        await using var host = await BudgetHost.StartAsync();
        await host.ExecuteAsync("insert into budget.document_templates values (60, 'Платежное поручение')");
        // Each values entry pairs a document link with its new number, both as strings.
        Assert.Equal(0, (int)(await host.PostJsonAsync("/Doc/SaveDocNumber", new { objectCode = "DOCUMENTS_PAY", values = new[] { new[] { "30", "2-А" } } }))["result"]);
        Assert.Equal("2-А", await host.ScalarAsync("select doc_number from budget.documents where link = 30"));
        // A document that does not exist is reported; the others are still renumbered.
        var missing = await host.PostJsonAsync("/Doc/SaveDocNumber", new { objectCode = "DOCUMENTS_PAY", values = new[] { new[] { "31", "3" }, new[] { "30", "3" } } });
        // The missing 31 is named in the message while 30 still takes "3".
        Assert.Equal((-1, "Документы не найдены: 31"), ((int)missing["result"], (string)missing["message"]));

        // The name comes back as plain text; an unknown link answers 204.
        Assert.Equal("Платежное поручение", (await host.PostAsync("/DocumentTemplateEdit/GetDocumentTemplateName", new { link = "60" })).Text);
        Assert.Equal(204, (await host.PostAsync("/DocumentTemplateEdit/GetDocumentTemplateName", new { link = "61" })).Status);
    }

    [Fact]
    public async Task PrimaryImageFormEditAndXml()
    {
        await using var host = await BudgetHost.StartAsync();
        // Each values entry pairs an object code with a document link.
        Assert.Equal(1, (int)(await host.PostJsonAsync("/ocpb/PrimaryImage/FormPrimaryImage", new { values = new[] { new[] { "DOCUMENTS_PAY", "30" }, new[] { "DOCUMENTS_PAY", "39" } } }))["result"]);

        var outcome = await host.PostJsonAsync("/ocpb/PrimaryImage/GetOpenDataShowED", new { identifier = new { Link = "30" } });
        var image = outcome["data"]["primary_image"][0];
        Assert.Equal(("Город", "45000000000"), ((string)image["corr_n1"], (string)image["paycate"]));

        image["ccorr1"] = "40101810000000010001";
        image["payreason"] = "ТП";
        // The edited image goes back as a primary_image array inside the DocumentEditOutcome.Data
        // shape the save reads.
        var data = new Newtonsoft.Json.Linq.JObject { ["primary_image"] = new Newtonsoft.Json.Linq.JArray(image) };
        var saved = await host.PostJsonAsync("/ocpb/PrimaryImage/SavePrimaryObraz", new { documentSaveIdentifier = new { DocumentEditOutcome = new { Data = data } } });
        Assert.Equal(0, (int)saved["result"]);

        var xml = (string)(await host.PostJsonAsync("/ocpb/PrimaryImage/GetPrimaryXml?code=ED101&link=30"))["data"];
        var element = System.Xml.Linq.XElement.Parse(xml);
        // The XML element carries the requested code and the saved fields as attributes, so the
        // two edits made above come back.
        Assert.Equal(("ED101", "40101810000000010001", "ТП"), ((string)element.Attribute("code"), (string)element.Attribute("ccorr1"), (string)element.Attribute("payreason")));
    }

    [Fact]
    public async Task AutomatControlRulesAreCheckedBeforeSave()
    {
        await using var host = await BudgetHost.StartAsync();
        // Wraps the rule rows in the DocumentEditOutcome.Data shape that Save reads.
        object Request(params object[] rules) => new { documentSaveIdentifier = new { DocumentEditOutcome = new { Data = new { rules } } } };

        var refused = await host.PostJsonAsync("/GeneralAutomatCtrl/Save", Request(new { code = "A", name = "Правило" }, new { code = "A", name = "Дубль" }));
        // A repeated code refuses the whole save with result 2 and names the duplicate in
        // htmlBody; no row is written.
        Assert.Equal(2, (int)refused["result"]);
        Assert.Contains("Код A повторяется", (string)refused["htmlBody"]);
        Assert.Equal(0L, await host.ScalarAsync("select count(*) from budget.automat_ctrl"));

        Assert.Equal(0, (int)(await host.PostJsonAsync("/GeneralAutomatCtrl/Save", Request(new { code = "A", name = "Правило", active = true }, new { code = "B", name = "Другое" })))["result"]);
        Assert.Equal(2L, await host.ScalarAsync("select count(*) from budget.automat_ctrl"));
    }

    [Fact]
    public async Task AddDataOkatoSchemaAndProps()
    {
        await using var host = await BudgetHost.StartAsync();
        await host.ExecuteAsync("""
            insert into budget.add_props_schema values ('DOCUMENTS_PAY', 'KBK', 'КБК', 'gc_combo', 1), ('DOCUMENTS_PAY', 'OKTMO', 'ОКТМО', 'gc_combo', 2);
            insert into budget.add_props_lists values ('DOCUMENTS_PAY', 'KBK', '18210102010011000110');
            insert into dbo.eds_signatures (obj_code, link, signer) values ('DOCUMENTS_PAY', 30, 'ivanov');
            """);
        // Of links 30 and 31 a single row comes back, with 30's OKATO.
        Assert.Equal("45000000000", (string)(await host.PostJsonAsync("/AddData/GetOKATO", new { links = "30,31" }))["table1"].Single()["okato"]);

        var schema = await host.PostJsonAsync("/AddData/DopRekvizitsSchema", new { identifier = new { ObjectCode = "DOCUMENTS_PAY" } });
        var controls = schema[0]["controlSchemas"];
        // The control schemas are keyed by property name; KBK's stored gc_combo comes out as
        // gc_textbox.
        Assert.Equal(("gc_textbox", 1), ((string)controls["KBK"]["aspType"], (int)controls["OKTMO"]["fieldAlias"]));
        // The third part of the answer carries the list values, here KBK's single entry.
        Assert.Equal("18210102010011000110", (string)schema[2].Single()["value"]);

        // A document that is not signed electronically loses its signatures before its attributes change.
        var identifier = new { ObjectCode = "DOCUMENTS_PAY", Links = new[] { "30" }, ObjectParameters = new { KBK = "18210102010011000110" }, CheckUseEds = false };
        Assert.Equal(0, (int)(await host.PostJsonAsync("/AddData/SaveAdditionalProps", new { identifier }))["result"]);
        // With CheckUseEds false the signature row of document 30 is deleted and the new value is
        // stored.
        Assert.Equal(0L, await host.ScalarAsync("select count(*) from dbo.eds_signatures"));
        Assert.Equal("18210102010011000110", await host.ScalarAsync("select value from budget.add_props_values where link = 30 and name = 'KBK'"));
    }
}
