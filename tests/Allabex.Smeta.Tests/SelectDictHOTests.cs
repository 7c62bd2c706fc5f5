/*
 * Checks that SelectDictHOAdapter.LoadProvFullTextAsync returns the posting text built in the
 * fixture database as a strResult column.
 */
using Xunit;
using Allabex.Smeta.DomainObjects.Adapters;
using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Smeta.Tests;

public class SelectDictHOTests : IClassFixture<SmetaDatabase>
{
    private readonly SmetaDatabase m_db;

    public SelectDictHOTests(SmetaDatabase db)
    {
        m_db = db;
    }

    // the posting text comes back through the procedure's output parameter
    [Fact]
    public async Task PostingTextComesFromOutputParameter()
    {
        var result = await new SelectDictHOAdapter(m_db.Context).LoadProvFullTextAsync(101, 201, 1, 2, 3, 4);
        // The six arguments appear in the text: 101 with 1 and 3, and 201 with 2 and 4.
        Assert.Equal("Дт 101.1.3 Кт 201.2.4", result.Value.Tables[0].Rows[0]["strResult"]);
    }
}
