/*
 * Exercises SmetaDocumentEditAdapter on the G_PROV document tables of the fixture schema. The
 * tests cover opening a document by link, reading its states, creating a document from a template
 * row, and a two-step process with a protocol. AdapterAsync first registers G_PROV's edit
 * procedure and its two result tables, then empties and reseeds the G_PROV tables. Each test
 * therefore starts from document 10, whatever ran before it in the shared database.
 */
using System.Data;
using Xunit;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Smeta.DomainObjects.Adapters;
using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Smeta.Tests;

public class SmetaDocumentEditTests : IClassFixture<SmetaDatabase>
{
    private readonly SmetaDatabase m_db;

    public SmetaDocumentEditTests(SmetaDatabase db)
    {
        m_db = db;
    }

    private async Task<SmetaDocumentEditAdapter> AdapterAsync()
    {
        // "on conflict do nothing" lets the registration run again in every test. The deletes come
        // before the inserts, so there is exactly one document 10, with two rows and one state
        // row.
        await m_db.ExecuteAsync("""
            insert into dbo.sys_objects (obj_code, edit_proc) values ('G_PROV', 'dbo.G_PROV_EDIT') on conflict do nothing;
            insert into dbo.sys_object_tables (obj_code, orders, name) values ('G_PROV', 1, 'DOC'), ('G_PROV', 2, 'ROWS') on conflict do nothing;
            delete from dbo.G_PROV; delete from dbo.G_PROV_ROWS; delete from dbo.G_PROV_STATES;
            insert into dbo.G_PROV values (10, 'N-10', 150);
            insert into dbo.G_PROV_ROWS values (10, '201.11', 100), (10, '201.12', 50);
            insert into dbo.G_PROV_STATES values (10, 'MSG', 1);
            """);
        var context = m_db.Context;
        // Every collaborator is built on the same context, so all of them work in the fixture
        // database.
        return new SmetaDocumentEditAdapter(context, new SettingsAdapter(context), new HtmlReportAdapter(context), new RegistrationAdapter(context),
            new DocumentSettingsAdapter(context), new ObjectsAdapter(context));
    }

    // A document opens with its tables named as the registry orders them; its processing states come by mode.
    [Fact]
    public async Task DocumentOpensWithItsTablesAndStates()
    {
        var adapter = await AdapterAsync();
        var outcome = await adapter.LoadOutcomeAsync(new SmetaDocumentEditIdentifier("G_PROV", "10"));
        Assert.Equal("N-10", outcome.Data.Tables["DOC"].Rows[0]["num"]);
        // Document 10 was seeded with two rows (201.11 and 201.12), and both come back in ROWS.
        Assert.Equal(2, outcome.Data.Tables["ROWS"].Rows.Count);

        var states = await adapter.GetDocumentInfoAsync("10", true);
        Assert.Equal("DOC", states.Value.Tables[0].Rows[0]["mode"]);
    }

    // A new document copied from a template row: the row goes to the session's temp table, which the edit procedure reads.
    [Fact]
    public async Task NewDocumentIsCopiedFromTemplateRow()
    {
        var adapter = await AdapterAsync();
        var template = new DataSet();
        var doc = template.Tables.Add("DOC");
        doc.Columns.Add("num", typeof(string));
        doc.Columns.Add("summa", typeof(decimal));
        doc.Columns.Add("name_org", typeof(string));
        doc.Rows.Add("T-1", 12.5m, "skipped");
        // A null link makes this a new document. TableName and RowIndex point to row 0 of the DOC
        // table as the source row.
        var identifier = new SmetaDocumentEditIdentifier("G_PROV", null)
        {
            DocumentEditOutcome = new DocumentEditOutcome { Data = template },
            TableName = "DOC",
            RowIndex = 0
        };
        // The template flag and the "copy" mode go with the identifier's filter data into the
        // load.
        identifier.FilterData.IsTemplate = true;
        identifier.FilterData.CMode = "copy";

        var outcome = await adapter.LoadOutcomeAsync(identifier);

        var row = outcome.Data.Tables["DOC"].Rows[0];
        // num and summa come back as they were in the source row: "T-1" and 12.5.
        Assert.Equal("T-1", row["num"]);
        Assert.Equal(12.5m, row["summa"]);
    }
    // A process with a protocol: its procedure in mode "init" gives the protocol's link, in mode "end" the protocol shown as HTML.
    [Fact]
    public async Task ProcessProtocolIsLinkedThenShown()
    {
        var adapter = await AdapterAsync();
        // Two overloads share the name. With two arguments the function returns 17, but only in
        // mode 'init'; in any other mode it returns no row. With three arguments it returns a
        // message built from the department, the protocol link and the mode.
        await m_db.ExecuteAsync("""
            create or replace function dbo.test_process(v_idep varchar, v_cmode varchar) returns table (v_ilinkprotokol int) language sql as $$ select 17 where v_cmode = 'init' $$;
            create or replace function dbo.test_process(v_idep varchar, v_cmode varchar, v_ilinkprotokol int) returns table (message text)
              language sql as $$ select 'Подразделение ' || v_idep || ', протокол ' || v_ilinkprotokol || ': ' || v_cmode $$;
            """);
        var parameters = new Allabex.Core.Collections.SerializableStringDictionary();
        parameters.Add("iDep", "3");

        // The iDep value "3" comes from the parameter dictionary, and the returned PROTOCOL table
        // carries the protocol link in its LINK column.
        var init = await adapter.GetTableDataProcessAsync(parameters, "dbo.test_process");
        var link = (int)init.Value.Tables["PROTOCOL"].Rows[0]["LINK"];
        // Passing the link reaches the three-argument overload, so the message "Подразделение 3,
        // протокол 17: end" carries iDep 3, link 17 and mode end.
        var protocol = await adapter.GetProtocolAsync(parameters, "dbo.test_process", link);

        Assert.Equal(17, link);
        Assert.Contains("Подразделение 3, протокол 17: end", protocol.HtmlCode);
    }
}
