using System.Data;
using Xunit;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Smeta.DomainObjects.Adapters;

namespace Allabex.Smeta.Tests;

public class ImportProvTests : IClassFixture<SmetaDatabase>
{
    private readonly SmetaDatabase m_db;

    public ImportProvTests(SmetaDatabase db)
    {
        m_db = db;
    }

    // The entries go to the procedure through a temp table, its values through dbo.sys_values (removed
    // afterwards); an empty first result with a second one gives the report of the second.
    [Fact]
    public async Task EntriesAreImportedThroughTempTable()
    {
        var data = new DataSet();
        var prov = data.Tables.Add("prov");
        prov.Columns.Add("debet", typeof(string));
        prov.Columns.Add("kredit", typeof(string));
        prov.Columns.Add("summa", typeof(decimal));
        prov.Rows.Add("201.11", "302.21", 100.5m);
        prov.Rows.Add("201.12", "302.22", 7m);
        var values = new SerializableStringDictionary { { "NOTE", "import 1" } };

        var result = await new ImportProvAdapter(m_db.Context, new HtmlReportAdapter(m_db.Context)).ImportProvAsync(data, values, "dbo.BK_IMPORT_PROV");

        Assert.Contains("<td>201.12</td>", result.HtmlBody);
        Assert.Equal(2L, await m_db.ScalarAsync("select count(*) from dbo.PROV where note = 'import 1'"));
        Assert.Equal(0L, await m_db.ScalarAsync("select count(*) from dbo.sys_values"));
    }
}
