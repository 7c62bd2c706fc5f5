using System.Data;
using Xunit;
using Allabex.Smeta.DomainObjects.Items;

namespace Allabex.Smeta.Tests;

public class NewsItemTests
{
    // The news text keeps only the inner HTML of its body elements; text without a body stays as it is.
    [Theory]
    [InlineData("<html><body><b>a</b></body></html>", "<b>a</b>")]
    [InlineData("<p>plain</p>", "<p>plain</p>")]
    public void NewsBodyFromRow(string news, string expected)
    {
        var table = new DataTable();
        table.Columns.Add("news", typeof(string));
        table.Rows.Add(news);

        Assert.Equal(expected, new NewsItem(table.Rows[0]).Body);
    }
}
