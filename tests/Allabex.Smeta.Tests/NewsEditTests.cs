using System.Data;
using Xunit;
using Allabex.Core.Data;
using Allabex.Smeta.DomainObjects.Adapters.News;
using Allabex.Smeta.DomainObjects.SaveResults;

namespace Allabex.Smeta.Tests;

public class NewsEditTests : IClassFixture<SmetaDatabase>
{
    private readonly SmetaDatabase m_db;

    public NewsEditTests(SmetaDatabase db)
    {
        m_db = db;
    }

    // The edited news go to the save function through the temp tables its script makes; the result
    // holds its output rows and the server's notices.
    [Fact]
    public async Task SavedNewsReachTheServer()
    {
        var data = new DataSet();
        var news = data.Tables.Add("tabNews");
        news.Columns.Add("LINK", typeof(int));
        news.Columns.Add("TITLE", typeof(string));
        news.Rows.Add(7, "Year closing");
        foreach (var name in new[] { "tabNewsUser", "tabNewsFile", "tabNewsSchedule" })
            data.Tables.Add(name);

        var result = (SmetaSaveResult)await new NewsEditAdapter(m_db.Context).SaveChangesAsync(new RelationalOutcome { Data = data });

        Assert.Equal(0, result.ErrorID);
        Assert.Equal("saved 1", result.ReportOutputTable.Rows[0]["message"]);
        Assert.Contains("news saved", result.PrintErrorMessage);
        Assert.Equal("Year closing", await m_db.ScalarAsync("select title from dbo.R_NEWS where link = 7"));
    }
}
