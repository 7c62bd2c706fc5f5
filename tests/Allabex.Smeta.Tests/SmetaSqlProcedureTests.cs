/*
 * Runs further Smeta adapters against procedures of the fixture database. The adapters covered are
 * the template editor, the add-row form, the double grid's visual-schema save and the EDS template
 * lookup. RegisterDocumentAsync registers G_PROV's edit procedure with its DOC and ROWS tables,
 * then resets document 10 with two rows. Both document tests therefore see the same data, whatever
 * ran before them in the shared database.
 */
using System.Data;
using Xunit;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Smeta.DomainObjects.Adapters;
using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Smeta.Tests;

public class SmetaSqlProcedureTests : IClassFixture<SmetaDatabase>
{
    private readonly SmetaDatabase m_db;

    public SmetaSqlProcedureTests(SmetaDatabase db)
    {
        m_db = db;
    }

    private async Task RegisterDocumentAsync()
    {
        // The registration is idempotent through "on conflict do nothing", and the deletes clear
        // what earlier tests left before document 10 is reseeded.
        await m_db.ExecuteAsync("""
            insert into dbo.sys_objects (obj_code, edit_proc) values ('G_PROV', 'dbo.G_PROV_EDIT') on conflict do nothing;
            insert into dbo.sys_object_tables (obj_code, orders, name) values ('G_PROV', 1, 'DOC'), ('G_PROV', 2, 'ROWS') on conflict do nothing;
            delete from dbo.G_PROV; delete from dbo.G_PROV_ROWS;
            insert into dbo.G_PROV values (10, 'T-10', 150);
            insert into dbo.G_PROV_ROWS values (10, '201.11', 100), (10, '201.12', 50);
            """);
    }

    // The template editor opens the template as the object's registry edit procedure returns it.
    [Fact]
    public async Task TemplateEdit_opens_the_template_through_the_objects_edit_procedure()
    {
        await RegisterDocumentAsync();
        var context = m_db.Context;
        var adapter = new SmetaDocumentTemplateEditAdapter(context, new SettingsAdapter(context), new HtmlReportAdapter(context),
            new RegistrationAdapter(context), new DocumentSettingsAdapter(context), new ObjectsAdapter(context));

        // The template is addressed by object code and link. Its tables come back named DOC and
        // ROWS, just as the edit adapter receives them.
        var outcome = await adapter.LoadOutcomeAsync(new DocumentTemplateEditIdentifier { ObjectCode = "G_PROV", Link = "10" });

        Assert.Equal("T-10", outcome.Data.Tables["DOC"].Rows[0]["num"]);
        Assert.Equal(2, outcome.Data.Tables["ROWS"].Rows.Count);
    }

    // The add-row form opens the document whose row it adds, with the tables named by the registry.
    [Fact]
    public async Task AddRowWithForm_opens_the_document_through_the_objects_edit_procedure()
    {
        await RegisterDocumentAsync();
        var context = m_db.Context;
        var adapter = new AddRowWithFormAdapter(context, new SettingsAdapter(context), new HtmlReportAdapter(context),
            new RegistrationAdapter(context), new DocumentSettingsAdapter(context), new ObjectsAdapter(context));

        // TableName names the table the form adds a row to, while the document still loads whole
        // under its link "10".
        var outcome = await adapter.LoadOutcomeAsync(new AddRowWithFormIdentifier("G_PROV", "10") { TableName = "ROWS" });

        Assert.Equal("10", outcome.Link);
        // The accounts are sorted before comparing, so the order in which the procedure returns
        // rows does not matter.
        Assert.Equal(new[] { "201.11", "201.12" }, outcome.Data.Tables["ROWS"].Rows.Cast<DataRow>().Select(r => r["account"]).OrderBy(a => a));
    }

    // The grid's visual schema goes through the session's temp table to x_save_templates_ap (sql/smeta_double_grid.sql),
    // which keeps it for the link: a second save replaces the first.
    [Fact]
    public async Task SaveVisualSchema_keeps_the_schema_sent_for_the_link()
    {
        // The double-grid script is run by this test itself, not by the fixture.
        await m_db.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "smeta_double_grid.sql")));
        var context = m_db.Context;
        var adapter = new SmetaDoubleGridAdapter(context, new SettingsAdapter(context), new HtmlReportAdapter(context),
            new RegistrationAdapter(context), new DocumentSettingsAdapter(context), new ObjectsAdapter(context));

        // First save: SUMMA at order 2 and visible, ACCOUNT at order 1 and hidden, both under link
        // 7 and link_up 3.
        await adapter.SaveVisualSchema(Schema(("SUMMA", 2, true), ("ACCOUNT", 1, false)));
        // The second save sends three rows, and the returned table lists them sorted by code:
        // ACCOUNT, NOTE, SUMMA.
        var result = await adapter.SaveVisualSchema(Schema(("ACCOUNT", 1, true), ("NOTE", 2, false), ("SUMMA", 3, true)));

        Assert.Equal(new object[] { "ACCOUNT", "NOTE", "SUMMA" }, result.Value.Tables[0].Rows.Cast<DataRow>().Select(r => r["code"]));
        // Only the second save's rows remain for link 7 and link_up 3. ACCOUNT now reads visible
        // true, so the first save's hidden ACCOUNT row is gone.
        Assert.Equal("ACCOUNT:1:true,NOTE:2:false,SUMMA:3:true", await m_db.ScalarAsync(
            "select string_agg(code||':'||orders||':'||visible, ',' order by orders) from dbo.templates_ap_visual_schema where link = 7 and link_up = 3"));
    }

    // ImportEdsTemplateAdapter asks GET_EDS_TEMPLATE (sql/smeta.sql) by the object code.
    [Fact]
    public async Task EdsTemplate_exists_only_for_an_object_code_that_has_one()
    {
        // The table is cleared first, so G_PROV is the only code present.
        await m_db.ExecuteAsync("delete from dbo.EDS_TEMPLATE; insert into dbo.EDS_TEMPLATE values ('G_PROV')");
        var adapter = new ImportEdsTemplateAdapter(m_db.Context);

        Assert.True((await adapter.GetEdsTemplateAsync("G_PROV")).Value);
        // G_PROV_PLAN starts with G_PROV yet is not found, so the lookup matches the whole code.
        Assert.False((await adapter.GetEdsTemplateAsync("G_PROV_PLAN")).Value);
    }

    /// <summary>
    /// Each row goes under parent link_up 3 with upd 1, in a table named by the identifier's
    /// constant. The outcome's link "7" is the link the query above filters on.
    /// </summary>
    private static DocumentEditOutcome Schema(params (string Code, int Orders, bool Visible)[] rows)
    {
        var table = new DataTable(SmetaDoubleGridIdentifier.TABLE_VISUAL_SCHEMA);
        table.Columns.Add("link_up", typeof(int));
        table.Columns.Add("code", typeof(string));
        table.Columns.Add("orders", typeof(int));
        table.Columns.Add("visible", typeof(bool));
        table.Columns.Add("upd", typeof(int));
        foreach (var row in rows)
            table.Rows.Add(3, row.Code, row.Orders, row.Visible, 1);
        var data = new DataSet();
        data.Tables.Add(table);
        return new DocumentEditOutcome { Data = data, Link = "7" };
    }
}
