using System.Data;
using Xunit;
using Allabex.DbClient.DataSchema;
using Allabex.Smeta.DomainObjects.Adapters;

namespace Allabex.Smeta.Tests;

public partial class SmetaOtborTests
{
    // A variant's grouping combination goes through the session temp table cANALIT_OTBORS to X_SAVE_USER_OTBOR.
    [Fact]
    public async Task GroupingCombinationIsSaved()
    {
        await LoadSchemaAsync();
        var groupings = new DataTable();
        groupings.Columns.Add("ANALIT_CODE", typeof(string));
        groupings.Rows.Add("EKR");
        var schema = new TableSchemaCollection { new TableSchema("CGROUPING") { ["ANALIT_CODE"] = new ColumnSchema("ANALIT_CODE") } };

        new SmetaOtborAdapter(m_db.Context).SaveUserOtbor(Args(), groupings, schema);

        Assert.Contains("EKR", (await m_db.ScalarAsync("select string_agg(row_data::text, ',') from dbo.user_otbor_grouping"))?.ToString());
    }

    // A new selection of a journal (no variant chosen yet): the journal's variants and empty selection rows and records.
    [Fact]
    public async Task NewSelectionOfJournalListsItsVariants()
    {
        await LoadSchemaAsync();
        var adapter = new SmetaOtborAdapter(m_db.Context);
        adapter.CreateUserOtbor(Args(0, 9, "variant", "JURN", 1));

        var tables = adapter.GetNewOtbor(Args(9, null!)).Value.Tables;

        Assert.Equal("variant", Assert.Single(tables[0].Rows.Cast<DataRow>())["comment"]);
        Assert.Equal(0, tables[1].Rows.Count);
    }
}

public class KladrUploadTests : IClassFixture<SmetaDatabase>
{
    private readonly SmetaDatabase m_db;

    public KladrUploadTests(SmetaDatabase db)
    {
        m_db = db;
    }

    // A failed upload removes the rows still waiting for the update (those with a row_id) and rethrows the error.
    [Fact]
    public async Task FailedUploadRemovesWaitingRows()
    {
        await m_db.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "kladr.sql")));
        await m_db.ExecuteAsync("insert into kladr (link, code, name, row_id) values (0, '7800000000000', 'left over', gen_random_uuid())");
        var rows = new[] { new KladrRow { Code = "7700000000000", Name = "Moskva", Socr = "a socr longer than its column" } };

        Assert.ThrowsAny<Exception>(() => new ImportKladrAdapter(m_db.Context).KladrToServer(
            new Allabex.Core.Data.CommandArguments(m_db.Context.DataSource) { Arguments = new object[] { rows, Guid.NewGuid() } }));

        Assert.Equal(0L, await m_db.ScalarAsync("select count(*) from kladr"));
    }
}
