/*
 * Tests GridDocListAdapter against the shared Smeta database. The test seeds two G_PROV rows and
 * builds the adapter with its helper adapters, all on one context. It loads the REST mode with a
 * MIN_SUMMA parameter, then checks the single document returned, the schema's table name, and that
 * no staged values remain in dbo.sys_values.
 */
using Xunit;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Smeta.DomainObjects.Adapters;

namespace Allabex.Smeta.Tests;

public class GridDocListTests : IClassFixture<SmetaDatabase>
{
    private readonly SmetaDatabase m_db;

    public GridDocListTests(SmetaDatabase db)
    {
        m_db = db;
    }

    // The documents of a grid mode, filtered by the mode's staged parameters, come as "cDOCUMENTS"
    // with their schema; the staged parameters are removed afterwards.
    [Fact]
    public async Task DocumentsOfModeByStagedParameters()
    {
        // The sums 50 and 500 fall on either side of MIN_SUMMA 100, so exactly one document, N-2,
        // should pass the filter.
        await m_db.ExecuteAsync("delete from dbo.G_PROV; insert into dbo.G_PROV values (1, 'N-1', 50), (2, 'N-2', 500)");
        var context = m_db.Context;
        var adapter = new GridDocListAdapter(context, new SettingsAdapter(context), new HtmlReportAdapter(context), new RegistrationAdapter(context),
            new DocumentSettingsAdapter(context), new ObjectsAdapter(context));

        var outcome = await adapter.LoadOperRestAsync(new SerializableStringDictionary { { "MIN_SUMMA", "100" } }, "REST", "G_PROV");

        var documents = outcome.Data.Tables["cDOCUMENTS"];
        Assert.Equal("N-2", Assert.Single(documents.Rows.Cast<System.Data.DataRow>())["num"]);
        Assert.Equal("cDOCUMENTS", outcome.DataSchema[0].TableName);
        Assert.Equal(0L, await m_db.ScalarAsync("select count(*) from dbo.sys_values"));
    }
}
