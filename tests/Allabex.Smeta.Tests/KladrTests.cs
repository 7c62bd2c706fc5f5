using Xunit;
using Allabex.Core.Data;
using Allabex.Smeta.DomainObjects.Adapters;

namespace Allabex.Smeta.Tests;

public class KladrTests : IClassFixture<SmetaDatabase>
{
    private readonly SmetaDatabase m_db;

    public KladrTests(SmetaDatabase db)
    {
        m_db = db;
    }

    // The uploaded rows (sql/kladr.sql) update the registry row of a known code, join it under a new link otherwise,
    // get their parent by the code's levels; the update leaves an entry in the log the adapter shows as HTML.
    [Fact]
    public async Task RegistryIsUploadedAndUpdated()
    {
        await m_db.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "kladr.sql")));
        await m_db.ExecuteAsync("insert into kladr (link, code, name) values (1, '7700000000000', 'Moskva old')");
        var adapter = new ImportKladrAdapter(m_db.Context);
        var rows = new[]
        {
            new KladrRow { Code = "7700000000000", Name = "Moskva", Socr = "g" },
            new KladrRow { Code = "7700000000100", Name = "Zelenograd", Socr = "g" },
            new KladrRow { Code = "77000000001000100", Name = "Tverskaya", Socr = "ul" },
        };

        adapter.KladrToServer(new CommandArguments(m_db.Context.DataSource) { Arguments = new object[] { rows, Guid.NewGuid() } });
        Assert.Equal(4L, await m_db.ScalarAsync("select count(*) from kladr"));
        var result = adapter.UpdateKladr(new CommandArguments(m_db.Context.DataSource));

        Assert.Equal(0, result.ErrorID);
        Assert.Equal("1:Moskva:,2:Zelenograd:1,3:Tverskaya:2", await m_db.ScalarAsync(
            "select string_agg(link||':'||name||':'||coalesce(link_self::text, ''), ',' order by link) from kladr"));
        Assert.Contains("updated 1, added 2", adapter.GetSysLog(new CommandArguments(m_db.Context.DataSource)).HtmlBody);
    }
}
