using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Allabex.WebNext.Modules.Tests;

public partial class EodTests
{
    // A document fetched from a service's address with no link given takes the address's file name as its link, as an
    // uploaded file does: the name was kept escaped («%D0%A1...%205»), so it matched no document of that name (mended in 129).
    [Fact]
    public async Task Document_loaded_from_a_service_takes_the_unescaped_file_name_as_its_link()
    {
        await using var source = WebApplication.CreateBuilder().Build();
        source.Urls.Add(m_calendar);
        source.MapGet("/docs/{name}", () => Results.Text("<pay n=\"5\"/>"));
        await source.StartAsync();

        await m_host.PostAsync("EODImport/LoadFromService", $$"""{"objCode":"PAY","importProtocolCode":"IMP","values":["{{m_calendar}}/docs/Счет 5.xml"]}""");
        for (var i = 0; i < 300 && await m_db.ScalarAsync("select count(*) from dbo.eod_documents") is 3L; i++)
            await Task.Delay(100);

        Assert.Equal("<pay n=\"5\"/>", await m_db.ScalarAsync("select content from dbo.eod_documents where link = 'Счет 5'"));
    }
}
