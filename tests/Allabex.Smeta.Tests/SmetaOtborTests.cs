/*
 * Tests SmetaOtborAdapter's journal-selection and status-line calls against sql/smeta_otbor.sql.
 * That script is loaded into the shared fixture database the first time a test finds it missing.
 * Args packs positional CommandArguments bound to the fixture's data source; DataTable and
 * TableSchemaCollection values travel in the same list. The first test carries one selection
 * variant through create, save, load and delete, using the link returned by create.
 */
using System.Data;
using Xunit;
using Allabex.Core.Data;
using Allabex.DbClient.DataSchema;
using Allabex.Smeta.DomainObjects.Adapters;
using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Smeta.Tests;

public partial class SmetaOtborTests : IClassFixture<SmetaDatabase>
{
    private readonly SmetaDatabase m_db;

    public SmetaOtborTests(SmetaDatabase db)
    {
        m_db = db;
    }

    /// <summary>
    /// Values are added in the order given, so position alone decides which procedure parameter
    /// each value fills.
    /// </summary>
    private CommandArguments Args(params object[] values)
    {
        var arguments = new CommandArguments(m_db.Context.DataSource);
        foreach (var value in values)
            arguments.Add(value);
        return arguments;
    }

    private async Task LoadSchemaAsync()
    {
        // to_regclass yields null when dbo.user_otbor is missing, and the scalar read returns that
        // as DBNull. The script therefore runs only once per database, however many tests call
        // this.
        if (await m_db.ScalarAsync("select to_regclass('dbo.user_otbor')::text") is DBNull)
            await m_db.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "smeta_otbor.sql")));
    }

    // A journal's selection variant is made from a template, its selection rows and records saved through
    // the session temp tables, loaded back as VARIANT/OTBOR/RECORD, and deleted (sql/smeta_otbor.sql).
    [Fact]
    public async Task JournalSelectionIsCreatedSavedLoadedAndDeleted()
    {
        await LoadSchemaAsync();
        var adapter = new SmetaOtborAdapter(m_db.Context);

        // The link of the new variant is read from the first row's link column and used by every
        // later call in this test.
        var link = (int)adapter.CreateUserOtbor(Args(0, 7, "my selection", "JURN", 1)).Value.Tables[0].Rows[0]["link"];
        var templates = new DataTable();
        templates.Columns.Add("ANALIT_CODE", typeof(string));
        templates.Rows.Add("KBK");
        var records = new DataTable();
        records.Columns.Add("RECORD_LINK", typeof(int));
        records.Rows.Add(42);
        // The schema describes table OTBOR with the column ANALIT_CODE, which matches the column
        // of the templates table passed alongside it.
        var schema = new TableSchemaCollection { new TableSchema("OTBOR") { ["ANALIT_CODE"] = new ColumnSchema("ANALIT_CODE") } };
        adapter.SaveUserRecord(Args(templates, records, schema, link, "JURN"));

        // The identifier, not the arguments, carries the mode JURN, the value 7 and the variant's
        // link.
        var outcome = adapter.LoadOutcome(Args(), new SmetaOtborIdentifier { ModeDg = "JURN", OborotVedLink = 7, Link = link.ToString() });
        Assert.Equal("my selection", outcome.Data.Tables["VARIANT"].Rows[0]["comment"]);
        Assert.Contains("KBK", outcome.Data.Tables["OTBOR"].Rows[0][0].ToString());
        Assert.Contains("42", outcome.Data.Tables["RECORD"].Rows[0][0].ToString());

        adapter.DeleteUserOtbor(Args(7, link, "JURN", 1));
        // After the delete, no selection rows remain in dbo.user_otbor_row.
        Assert.Equal(0L, await m_db.ScalarAsync("select count(*) from dbo.user_otbor_row"));
        // A call with fewer arguments than it reads is refused.
        Assert.Throws<ArgumentException>(() => adapter.GetUserOtbor(Args(7, link)));
    }
    // An account state's status-line fields are saved through the session temp table and read back by the selection's link.
    [Fact]
    public async Task StatusLineFieldsAreSavedAndReadBack()
    {
        await LoadSchemaAsync();
        var adapter = new SmetaOtborAdapter(m_db.Context);
        var fields = new DataTable();
        fields.Columns.Add("FIELD_CODE", typeof(string));
        fields.Rows.Add("SUMMA");
        var schema = new TableSchemaCollection { new TableSchema("FIELDS_NASTR") { ["FIELD_CODE"] = new ColumnSchema("FIELD_CODE") } };

        // 5 is the link the fields are stored under, and GetFieldsNastr reads them back by the
        // same 5.
        adapter.SaveFieldNastr(Args(fields, schema, 5));

        // Assert.Single fails unless exactly one field row comes back for link 5.
        Assert.Contains("SUMMA", Assert.Single(adapter.GetFieldsNastr(Args(5)).Value.Tables[0].Rows.Cast<DataRow>())[0].ToString());
    }
}
